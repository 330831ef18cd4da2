// Stand-in for the maker's WinForms helper library: thread marshalling, double buffering and message boxes for controls.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Garretor.Windows
{
    public static class ControlExtensions
    {
        public static void Invoke(this Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public static void BeginInvoke(this Control control, Action action)
        {
            if (control.IsHandleCreated && !control.IsDisposed)
            {
                control.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        public static void SetDoubleBuffered(this Control control, bool value)
        {
            PropertyInfo property = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            property?.SetValue(control, value, null);
        }

        public static DialogResult ShowMsg(this Control control, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (control.InvokeRequired)
            {
                return (DialogResult)control.Invoke(new Func<DialogResult>(() => Show(control, text, caption, buttons, icon)));
            }
            return Show(control, text, caption, buttons, icon);
        }

        private static DialogResult Show(Control control, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            IWin32Window owner = control.FindForm();
            if (owner == null || control.IsDisposed)
            {
                return MessageBox.Show(text, caption, buttons, icon);
            }
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
