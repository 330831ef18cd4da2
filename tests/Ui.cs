using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Garretor.Dispenser.Alarms.Tests
{
    /// <summary>
    /// One UI thread with a message loop for every test that creates controls.
    /// </summary>
    public static class Ui
    {
        private static readonly Form Host;

        static Ui()
        {
            // Mono's file dialogs open on the desktop folder and stop with a message box where it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            var ready = new ManualResetEventSlim();
            Form host = null;
            var thread = new Thread(() =>
            {
                host = new Form { ShowInTaskbar = false };
                var handle = host.Handle;
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            Host = host;
        }

        public static void Run(Action action) => Host.Invoke(action);

        public static T Run<T>(Func<T> func) => (T)Host.Invoke(func);

        /// <summary>
        /// Posts without waiting, for clicks that open a modal dialog.
        /// </summary>
        public static void Post(Action action) => Host.BeginInvoke(action);

        /// <summary>
        /// Waits until the condition, read on the UI thread, holds.
        /// </summary>
        public static void WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!Run(condition))
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("condition not met");
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Shows a form owning the control so that its handle, Load and layout happen as in the program.
        /// </summary>
        public static Form Show(Control control)
        {
            return Run(() =>
            {
                var form = new Form { Width = 1280, Height = 800 };
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                form.Show();
                return form;
            });
        }

        /// <summary>
        /// Waits for a message box, answers it, and returns its caption.
        /// </summary>
        public static string AnswerMessageBox(DialogResult result, int timeoutMs = 10000)
        {
            Form box = null;
            WaitUntil(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"))) != null, timeoutMs);
            return Run(() =>
            {
                var caption = box.Text;
                box.DialogResult = result;
                box.Close();
                return caption;
            });
        }
    }
}
