using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Windows Forms under Mono is not thread-safe across UI threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UniversalForm.Tests
{
    /// <summary>
    /// Drives forms as a user would: pumps messages and answers the modal boxes that the code opens.
    /// </summary>
    static class Ui
    {
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Once a form of the given type opens, hands it to answer. Mono's modal boxes are forms of
        /// their own: DialogForm for the file dialogs, MessageBoxForm for MessageBox. Disposing the
        /// result stops waiting.
        /// </summary>
        public static IDisposable Answer(string formTypeName, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formTypeName);
                if (form == null) return;
                timer.Dispose();
                answer(form);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Types fileName into the next file dialog and accepts it, or cancels it when fileName is null.
        /// </summary>
        public static void AnswerFileDialog(string fileName)
        {
            Answer("DialogForm", form =>
            {
                if (fileName != null)
                {
                    form.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                }
                // A name that the dialog refuses brings up a box of its own: close it, then cancel.
                using (Answer("MessageBoxForm", box => box.Close()))
                {
                    ((Button)(fileName != null ? form.AcceptButton : form.CancelButton)).PerformClick();
                }
                if (form.DialogResult == DialogResult.None) ((Button)form.CancelButton).PerformClick();
            });
        }
    }
}
