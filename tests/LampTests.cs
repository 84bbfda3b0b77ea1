/*
 * Checks two things about the lamp controls. First, a lamp of one colour joins a container only
 * while no lamp with that colour's name is already there, unless the check is turned off. Second,
 * the four-colour lamp shows at most one of its four lamps. It can be switched from a worker
 * thread, and the change is then carried out on the UI thread.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UniversalForm.Tests
{
    public class LampTests
    {
        [Fact]
        public void UniqueLampIsAddedOncePerColour()
        {
            Panel panel = new Panel();

            Paint_RedCircle first = new Paint_RedCircle(0, 0, 20, 20, panel);
            Paint_RedCircle named = new Paint_RedCircle(0, 0, 20, 20, panel);
            Paint_RedCircle again = new Paint_RedCircle(0, 0, 20, 20, panel);
            Paint_GreenCircle green = new Paint_GreenCircle(0, 0, 20, 20, panel);
            Paint_RedCircle notUnique = new Paint_RedCircle(0, 0, 20, 20, panel, false);

            // The first lamp goes into an empty container without a name, so the next red one is added too.
            Assert.Equal("", first.Name);
            // The second red lamp is named after its colour once the container already holds a
            // lamp.
            Assert.Equal("RedCircle", named.Name);
            // The third red lamp finds a control named RedCircle and is left out, so it has no
            // parent.
            Assert.Null(again.Parent);
            // The controls appear in the order they were added; the green lamp joins because the
            // name check depends on the colour, and the last red lamp joins because its check is
            // turned off.
            Assert.Equal(new Control[] { first, named, green, notUnique }, panel.Controls.Cast<Control>());
        }

        [Fact]
        public void FourColorCircleShowsOneLampFromAnyThread()
        {
            using (Form form = new Form())
            {
                Paint_FourColorCircle lamp = new Paint_FourColorCircle(0, 0, 20, 20, form);
                // Showing the form creates the handles that a change sent from another thread
                // needs.
                form.Show();
                // Single asserts that the four-colour lamp added exactly one lamp of each colour
                // to the form.
                Control red = form.Controls.OfType<Paint_RedCircle>().Single();
                Control gray = form.Controls.OfType<Paint_GrayCircle>().Single();
                Control green = form.Controls.OfType<Paint_GreenCircle>().Single();
                Control yellow = form.Controls.OfType<Paint_YellowCircle>().Single();
                Control[] lamps = { red, gray, green, yellow };

                lamp.SelectColorDisplay(ColorOfCustom.Yellow);
                Assert.Equal(new[] { yellow }, lamps.Where(c => c.Visible));

                lamp.SelectColorDisplay(ColorOfCustom.None);
                Assert.DoesNotContain(lamps, c => c.Visible);

                int shownOn = 0;
                // Records the thread on which the green lamp became visible.
                green.VisibleChanged += (sender, e) => shownOn = Thread.CurrentThread.ManagedThreadId;
                Thread worker = new Thread(() => lamp.SelectColorDisplay(ColorOfCustom.Green));
                worker.Start();
                // Messages are pumped on this thread until the worker ends, so a change the worker
                // sends here can run; PumpUntil fails after ten seconds.
                Ui.PumpUntil(() => !worker.IsAlive);

                Assert.Equal(new[] { green }, lamps.Where(c => c.Visible));
                // The change ran on the test thread, not on the worker.
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, shownOn);
            }
        }
    }
}
