using System;
using System.Windows.Input;

namespace Bentley.MstnPlatformNET.WPF
{
    /// <summary>
    /// This class is a composite command, and will push an undo entry on to the undo stack before executing the wrapped command.
    /// </summary>
    public partial class UndoableCommand : ICommand
    {
        private ICommand m_cmd;
        private string m_cmdname;

        public UndoableCommand(string cmdname, ICommand cmd)
        {
            m_cmd = cmd;
            m_cmdname = cmdname;
        }
        public virtual bool CanExecute(object param)
        {
            return m_cmd.CanExecute(param);
        }

        public virtual void Execute(object param)
        {
            // The undo entry is pushed before the wrapped command runs, even if it later throws.
            // Execute does not check CanExecute first.
            global::Module1.mdlUndo_pushEntry(m_cmdname);
            m_cmd.Execute(param);
        }

        /// <summary>
        /// Subscriptions are forwarded to the wrapped command, so its CanExecute changes reach
        /// handlers without relaying.
        /// </summary>
        public virtual event EventHandler CanExecuteChanged
        {
            add
            {
                m_cmd.CanExecuteChanged += value;
            }
            remove
            {
                m_cmd.CanExecuteChanged -= value;
            }
        }
    }
}
