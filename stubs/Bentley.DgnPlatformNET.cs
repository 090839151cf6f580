// Stand-in for Bentley.DgnPlatformNET, Bentley's DGN model library, which no registry serves: a model reference is
// a handle on a native model, whose levels live in Module1's in-memory level tables.
using System;

namespace Bentley.DgnPlatformNET
{
    public class DgnModelRef
    {
        private IntPtr m_native;

        public DgnModelRef(IntPtr native)
        {
            m_native = native;
        }

        public IntPtr GetNative()
        {
            return m_native;
        }
    }
}

namespace Bentley.DgnPlatform
{
    // The native model: the index of its level table in Module1.
    public struct DgnModelRef
    {
        internal int m_index;
    }
}
