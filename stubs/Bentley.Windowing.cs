// Stand-in for Bentley.Windowing, Bentley's window and docking manager, which no registry serves: a small working
// replacement. WindowContent holds its control in a plain WinForms frame instead of MicroStation's top level frame.
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.Windowing
{
    public delegate void ContentCloseEventHandler(object sender, ContentCloseEventArgs e);

    public class ContentCloseEventArgs : CancelEventArgs
    {
    }

    public class WindowContent
    {
        private Form m_frame = new Form();

        public event ContentCloseEventHandler ContentCloseQuery;

        public WindowContent(Control content, string title)
        {
            content.Dock = DockStyle.Fill;
            m_frame.Text = title;
            m_frame.Controls.Add(content);
            m_frame.FormClosing += FrameClosing;
            m_frame.Show();
        }

        // Every close, from Close or from the frame itself, asks the ContentCloseQuery handlers first.
        private void FrameClosing(object sender, FormClosingEventArgs e)
        {
            ContentCloseEventArgs args = new ContentCloseEventArgs();
            ContentCloseQuery?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        public void Close()
        {
            m_frame.Close();
        }
    }
}

namespace Bentley.Windowing.Docking
{
    public enum AutoHideState
    {
    }

    public interface IDockChangeListener
    {
        void OnDocking(Control newParent, DockStyle where);
        void OnDocked(Control newParent, DockStyle where);
        void OnUndocking(Control newParent);
        void OnUndocked(Control newParent);
        void OnParentClosing(CancelEventArgs e);
    }

    public interface IAutoHideListener
    {
        void OnAutoHideChanging(AutoHideState autoHideState);
        void OnAutoHideChanged(AutoHideState autoHideState);
        bool IsAutoHideAllowedToExpand();
        bool IsAutoHideAllowedToCollapse();
    }

    public interface IFocusListener
    {
        void SetFocus();
        void RemoveFocus();
    }
}
