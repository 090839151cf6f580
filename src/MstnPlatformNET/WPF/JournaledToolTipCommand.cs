/*
 * A ToolTipCommand over a JournaledCommand that lets journal playback reach the journaled command
 * beneath the tooltip layer.
 */
using Bentley.UI.Mvvm;

namespace Bentley.MstnPlatformNET.WPF
{
    public class JournaledToolTipCommand : ToolTipCommand, IExtractJournaledCommand
    {
        public JournaledToolTipCommand(string name, JournaledCommand cmd, CannotExecuteReasonCommand.GetReason getReason) : base(name, cmd, getReason)
        {
        }

        public virtual JournaledCommand ExtractJournaledCommand()
        {
            // Null when the wrapped command is not journaled, so playback then runs this command
            // as it stands.
            return WrappedCommand as JournaledCommand;
        }
    }
}
