using System.Linq;
using System.Windows.Input;
using Bentley.UI.Mvvm;
using System.Windows;

namespace Bentley.MstnPlatformNET.WPF
{
    /// <summary>
    /// This implementation of the RelayCommand allows us to navigate and launch commands via MDL methods enabling such things as
    /// jouaranling/playback, AUTO/SmartKeyins, etc.
    /// </summary>
    public class JournaledCommand : HookCommand, IExtractJournaledCommand
    {
        /// <summary>
        /// This is the string that contains the command.
        /// </summary>
        string m_keyin;
        public string Keyin
        {
            get { return m_keyin; }
            set { m_keyin = value; }
        }

        public JournaledCommand(ICommand cmd, string keyin) : base(cmd)
        {
            Keyin = keyin;
        }

        /// <summary>
        /// Returns itself so that IExtractJournaledCommand yields the journaled command whether it
        /// is bound directly or wrapped in a tooltip command.
        /// </summary>
        public virtual JournaledCommand ExtractJournaledCommand()
        {
            return this;
        }

        public override void PreExecute(object param)
        {
            // Each run records its keyin in the input journal, which is what playback later
            // replays.
            InputJournalManager.RecordKeyin(Keyin);
        }


        /// <summary>
        /// This method will execute a function on the specified global object.  This is used to play back commands from Journal
        /// files that contain XAML commands.
        /// </summary>
        /// <param name="cmdSourceContainer"></param>
        /// <param name="cmdSourceName"></param>
        /// <returns>true if the command can execute and false if it cannot.</returns>
        public static bool PlaybackCommandSource(DependencyObject cmdSourceContainer, string cmdSourceName)
        {
            FrameworkElement frameworkElement = cmdSourceContainer as FrameworkElement;
            FrameworkContentElement frameworkContentElement = cmdSourceContainer as FrameworkContentElement;
            object container = null;

            // Only FrameworkElement and FrameworkContentElement can resolve names. For any other
            // container, or an unknown name, this returns false.
            if (null != frameworkElement)
                container = frameworkElement.FindName(cmdSourceName);
            else if (null != frameworkContentElement)
                container = frameworkContentElement.FindName(cmdSourceName);

            ICommandSource cs = container as ICommandSource;

            ICommand cmd = null;

            if (null != cs)
            {
                cmd = cs.Command;

                JournaledCommand journaledCommand= (cmd as IExtractJournaledCommand)?.ExtractJournaledCommand();
                
                if (null != journaledCommand)
                {
                    // Runs the wrapped command directly, skipping this wrapper and its PreExecute
                    // keyin recording.
                    cmd = journaledCommand.WrappedCommand;
                }

                // The source's own CommandParameter is used for both the check and the call, as a
                // live click would.
                if (null != cmd && cmd.CanExecute(cs.CommandParameter))
                {
                    cmd.Execute(cs.CommandParameter);
                    return true;
                }

            }

            return false;
        }


    }
}
