// Stand-in for Bentley.UI (Bentley.UI.Mvvm, Bentley.UI.Attributes, Bentley.UI.Vendor.Wpf.App), Bentley's MVVM and
// dialog library, which no registry serves: a small working replacement with only the members this library calls.
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Bentley.UI.Mvvm
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private Action<T> m_execute;
        private Func<T, bool> m_canExecute;

        public event EventHandler CanExecuteChanged;

        public void SetExecute(Action<T> execute)
        {
            m_execute = execute;
        }

        public void SetCanExecute(Func<T, bool> canExecute)
        {
            m_canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return null == m_canExecute || m_canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            m_execute?.Invoke((T)parameter);
        }
    }

    /// <summary>
    /// A command that wraps another: PreExecute runs before the wrapped command executes.
    /// </summary>
    public class HookCommand : ICommand
    {
        public HookCommand(ICommand command)
        {
            WrappedCommand = command;
        }

        public ICommand WrappedCommand { get; }

        public event EventHandler CanExecuteChanged
        {
            add { WrappedCommand.CanExecuteChanged += value; }
            remove { WrappedCommand.CanExecuteChanged -= value; }
        }

        public virtual void PreExecute(object param)
        {
        }

        public bool CanExecute(object parameter)
        {
            return WrappedCommand.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            PreExecute(parameter);
            WrappedCommand.Execute(parameter);
        }
    }

    public class CannotExecuteReasonCommand : HookCommand
    {
        public delegate string GetReason(object parameter);

        public CannotExecuteReasonCommand(ICommand command) : base(command)
        {
        }
    }

    public class ToolTipCommand : CannotExecuteReasonCommand
    {
        public ToolTipCommand(string name, ICommand command, GetReason getReason) : base(command)
        {
        }
    }

    public enum LevelDisplayState
    {
        Off = 0,
        On = 1,
        VariesByView,
    }
}

namespace Bentley.UI.Attributes
{
    public enum DialogInformationStatus
    {
        Preview,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DialogInformationAttribute : Attribute
    {
        public DialogInformationStatus Status { get; set; }
        public string EnglishTitle { get; set; }
        public string SourceFile { get; set; }
    }
}

namespace Bentley.UI.Vendor.Wpf.App
{
    public static class BentleyApplication
    {
        public static bool IsDarkThemeApplied { get; set; }
    }
}
