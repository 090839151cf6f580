/*
 * Two tests check the order of steps in the library's command wrappers, and the third checks a
 * wrapper's link to its inner command. In the first two, the wrapped CheckingCommand reads shared
 * static state from inside its own Execute, so the captured value shows what the wrapper did
 * before it handed control on. The third checks that a JournaledToolTipCommand hands back the
 * JournaledCommand it was given.
 */
using System;
using System.Windows.Input;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.WPF;
using Xunit;

namespace Bentley.MstnPlatformNET.WPF.Tests
{
    public class CommandTests
    {
        // A wrapped command that runs a check when it executes.
        private class CheckingCommand : ICommand
        {
            private readonly Action m_check;

            public CheckingCommand(Action check)
            {
                m_check = check;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // This runs while the wrapper's Execute is still in progress, so the check sees
                // whatever the wrapper set up before it delegated.
                m_check();
            }
        }

        [Fact]
        public void UndoableCommandPushesItsUndoEntryBeforeRunningTheWrappedCommand()
        {
            string topEntry = null;
            var command = new UndoableCommand("Move Element", new CheckingCommand(() => topEntry = Module1.mdlUndo_getTopEntryName()));

            command.Execute(null);

            // The test reads the top entry rather than counting entries, because the undo stack is
            // static and other tests in the run can push to it.
            Assert.Equal("Move Element", topEntry);
        }

        [Fact]
        public void JournaledCommandRecordsItsKeyinBeforeRunningTheWrappedCommand()
        {
            string lastKeyin = null;
            // The key-in journal is static and only grows, so the last element is the key-in
            // recorded most recently, here the one that JournaledCommand records before it runs
            // the check.
            var command = new JournaledCommand(new CheckingCommand(() => lastKeyin = InputJournalManager.Keyins[InputJournalManager.Keyins.Count - 1]), "level set active Walls");

            command.Execute(null);

            Assert.Equal("level set active Walls", lastKeyin);
        }

        [Fact]
        public void JournaledToolTipCommandExtractsTheJournaledCommandItWraps()
        {
            var journaled = new JournaledCommand(new CheckingCommand(() => { }), "fit view");
            IExtractJournaledCommand toolTipCommand = new JournaledToolTipCommand("Fit View", journaled, param => null);

            // Assert.Same checks reference identity, so an equal but separate JournaledCommand
            // would fail the test.
            Assert.Same(journaled, toolTipCommand.ExtractJournaledCommand());
        }
    }
}
