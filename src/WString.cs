/*
 * An opaque 8-byte native string value whose Destroy passes a pointer to it to the native destroy
 * routine.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Bentley
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct WString
    {
        private long m_data;

        [SpecialName]
        public unsafe static void Destroy(WString* value)
        {
            Module1.WString_destroy(value);
        }
    }
}
