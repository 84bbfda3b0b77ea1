/*
 * Drives SavePath through file dialogs answered by Ui.AnswerFileDialog. Each answer is set up
 * before the step that opens the dialog. Showing the form opens a dialog at once, and the name
 * chosen there goes into path_label. Confirm raises FilePathChange, sets IsConfirmEnter and hides
 * the form, while cancel and an empty path raise nothing.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace UniversalForm.Tests
{
    public class SavePathTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own random folder.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        [Fact]
        public void ConfirmRaisesThePathChosenOnLoad()
        {
            // Both files exist so that the open dialog accepts the typed name.
            File.WriteAllText(Path.Combine(folder, "a.testgui"), "");
            File.WriteAllText(Path.Combine(folder, "b.testgui"), "");
            string chosen = Path.Combine(folder, "b.testgui");
            using (SavePath savePath = new SavePath(Path.Combine(folder, "a.testgui")))
            {
                string raised = null;
                savePath.FilePathChange += (sender, e) => raised = ((SavePath.FilePathChangeArgs)e).path;

                // A bare name: the open dialog starts in the given path's folder.
                Ui.AnswerFileDialog("b.testgui");
                // Show opens the dialog during loading; the answer set up above is picked up by a
                // timer while that dialog runs its message loop.
                savePath.Show();
                Assert.Equal(chosen, Ui.Find<Label>(savePath, "path_label").Text);

                Ui.Find<Button>(savePath, "savePath_Confirm_button").PerformClick();
                Assert.Equal(chosen, raised);
                Assert.True(savePath.IsConfirmEnter);
                Assert.False(savePath.Visible);
            }
        }

        [Fact]
        public void CancelAndEmptyPathConfirmNothing()
        {
            string given = Path.Combine(folder, "a.testgui");
            bool raised = false;
            using (SavePath savePath = new SavePath(given))
            {
                savePath.FilePathChange += (sender, e) => raised = true;
                // A null answer cancels, so the label keeps the given path.
                Ui.AnswerFileDialog(null);
                savePath.Show();
                Assert.Equal(given, Ui.Find<Label>(savePath, "path_label").Text);

                Ui.Find<Button>(savePath, "savePath_Canncel_button").PerformClick();
                Assert.False(savePath.IsConfirmEnter);
            }
            // With an empty path and a cancelled dialog, Confirm has nothing to confirm.
            using (SavePath savePath = new SavePath(""))
            {
                savePath.FilePathChange += (sender, e) => raised = true;
                Ui.AnswerFileDialog(null);
                savePath.Show();

                Ui.Find<Button>(savePath, "savePath_Confirm_button").PerformClick();
                Assert.False(savePath.IsConfirmEnter);
            }
            // Neither instance raised the event.
            Assert.False(raised);
        }

        [Fact]
        public void SetPathAddsTheExtension()
        {
            using (SavePath savePath = new SavePath(Path.Combine(folder, "a.testgui")))
            {
                // The first answer cancels the dialog opened on load; the second answers the
                // dialog opened by SetPath.
                Ui.AnswerFileDialog(null);
                savePath.Show();

                Ui.AnswerFileDialog("newlog");
                Ui.Find<Button>(savePath, "savePath_SetPath_button").PerformClick();
                // The name typed without an extension comes back with the default extension, in
                // the folder of the current path.
                Assert.Equal(Path.Combine(folder, "newlog.testgui"), Ui.Find<Label>(savePath, "path_label").Text);
            }
        }
    }
}
