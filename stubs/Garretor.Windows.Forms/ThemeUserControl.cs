// Stand-in for the maker's WinForms helper library: the base user control of every screen.
using System;
using System.Windows.Forms;

namespace Garretor.Windows.Forms
{
    public class ThemeUserControl : UserControl
    {
        public void SetCursor(Cursor cursor)
        {
            if (!IsHandleCreated || IsDisposed || Disposing)
            {
                return;
            }
            if (!InvokeRequired)
            {
                Cursor = cursor;
                return;
            }
            try
            {
                BeginInvoke(new Action(() =>
                {
                    if (!IsDisposed)
                    {
                        Cursor = cursor;
                    }
                }));
            }
            catch (InvalidOperationException)
            {
                // The handle went away between the check and the call.
            }
        }
    }
}
