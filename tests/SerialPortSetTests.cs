/*
 * Tests SerialPortSet against stubbed serial devices. The tests cover the port list the scan fills
 * in and the settings shown by default or copied from a given port. They also cover the open
 * button toggling a port on and off, and the warning for a port marked busy. One test runs this
 * test assembly as its own process, whose Main closes the form during a scan, and requires a zero
 * exit code. The last test checks SortFunctionClass.QuickSort.
 */
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using UniversalProject;
using Xunit;

namespace UniversalForm.Tests
{
    /// <summary>
    /// Needs stubs/serial-ports.sh: /dev/ttyS0 opens, /dev/ttyS1 is busy.
    /// </summary>
    public class SerialPortSetTests
    {
        /// <summary>
        /// Shows the form and pumps messages until the name list no longer holds the entry
        /// "COM99|使用中", then returns that list.
        /// </summary>
        static ComboBox ShowAndScan(SerialPortSet form)
        {
            form.Show();
            ComboBox names = Ui.Find<ComboBox>(form, "name_comboBox");
            Ui.PumpUntil(() => !names.Items.Contains("COM99|使用中"));
            return names;
        }

        /// <summary>
        /// Returns the selected text of the five boxes in the order name, baud rate, parity, data
        /// bits, stop bits.
        /// </summary>
        static string[] Shown(SerialPortSet form)
        {
            return new[] { "name_comboBox", "baudRate_comboBox", "parity_comboBox", "dataBits_comboBox", "stopBits_comboBox" }
                .Select(name => (string)Ui.Find<ComboBox>(form, name).SelectedItem).ToArray();
        }

        [Fact]
        public void OpenAcceptsThePortWithTheChosenSettings()
        {
            using (SerialPortSet form = new SerialPortSet())
            {
                object returned = null;
                form.ReturnResult += (sender, e) => returned = e;
                ComboBox names = ShowAndScan(form);
                Assert.Equal(new[] { "/dev/ttyS0", "/dev/ttyS1" }, names.Items.Cast<string>());
                // With no port given, the form selects the first name with 9600 baud, Even parity,
                // 8 data bits and 1 stop bit.
                Assert.Equal(new[] { "/dev/ttyS0", "9600", "Even", "8", "1" }, Shown(form));

                Button open = Ui.Find<Button>(form, "open_button");
                string warning = null;
                // Any message box is caught and closed; warning stays null if none appeared.
                using (Ui.Answer("MessageBoxForm", box => { warning = box.Text; box.Close(); }))
                {
                    open.PerformClick();
                }
                Assert.Null(warning);
                SerialPort port = form.portSet.port;
                Assert.Equal("/dev/ttyS0", port.PortName);
                Assert.Equal(9600, port.BaudRate);
                Assert.Equal(Parity.Even, port.Parity);
                Assert.Equal(8, port.DataBits);
                Assert.Equal(StopBits.One, port.StopBits);
                // After the first click the port carries the chosen settings but is not open;
                // enable is set, the name list is locked, and the button changes to its close
                // text.
                Assert.False(port.IsOpen);
                Assert.True(form.portSet.enable);
                Assert.False(names.Enabled);
                Assert.Equal("关闭串口", open.Text);

                // A second click turns enable off and unlocks the name list.
                open.PerformClick();
                Assert.False(form.portSet.enable);
                Assert.True(names.Enabled);

                Ui.Find<Button>(form, "cancel_button").PerformClick();
                Assert.False(form.Visible);
                // Cancel hides the form and raises ReturnResult with the same PortSet object the
                // form holds.
                Assert.Same(form.portSet, returned);
            }
        }

        [Fact]
        public void GivenPortShowsItsSettingsAndTheBusyPortWarns()
        {
            // The given port's name, baud rate and parity are preselected; data and stop bits show
            // 8 and 1.
            using (SerialPortSet form = new SerialPortSet(new SerialPort("/dev/ttyS0", 115200, Parity.Odd)))
            {
                ComboBox names = ShowAndScan(form);
                Assert.Equal(new[] { "/dev/ttyS0", "/dev/ttyS1|使用中" }, names.Items.Cast<string>());
                Assert.Equal(new[] { "/dev/ttyS0", "115200", "Odd", "8", "1" }, Shown(form));

                string warning = null;
                // Opening the entry marked busy brings up a box titled 警告 and leaves enable false.
                names.SelectedItem = "/dev/ttyS1|使用中";
                using (Ui.Answer("MessageBoxForm", box => { warning = box.Text; box.Close(); }))
                {
                    Ui.Find<Button>(form, "open_button").PerformClick();
                }
                Assert.Equal("警告", warning);
                Assert.False(form.portSet.enable);
            }
        }

        [Fact]
        public void ClosingDuringTheScanKeepsTheProgramRunning()
        {
            // The test host passes over an exception on a worker thread, so Main below runs alone.
            ProcessStartInfo start = new ProcessStartInfo(new System.Uri(typeof(SerialPortSetTests).Assembly.CodeBase).LocalPath);
            // Shell execution must be off for standard error to be redirected.
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            using (Process program = Process.Start(start))
            {
                // Standard error is read to the end before waiting, so a full pipe cannot stall
                // the child while the test waits for it to exit.
                string error = program.StandardError.ReadToEnd();
                program.WaitForExit();
                // A nonzero exit code fails the test with the child's error output as the message.
                Assert.True(program.ExitCode == 0, error);
            }
        }

        /// <summary>
        /// Closes a SerialPortSet while its scan holds /dev/ttyS0 open, as /dev/ttyS1 is configured.
        /// </summary>
        static void Main()
        {
            // A port name is given so that the scan is still working when Close runs.
            SerialPortSet form = new SerialPortSet(new SerialPort("/dev/ttyS1"));
            form.Show();
            form.Close();
            // The sleep keeps the process alive long enough for a scan thread that fails after
            // Close to end it with a nonzero exit code.
            Thread.Sleep(500);
        }

        [Fact]
        public void QuickSortComparesTrailingNumbers()
        {
            string[] names = { "COM10", "/dev/ttyS10", "COM2", "ABC", "/dev/ttyS2", "COM1" };
            SortFunctionClass.QuickSort(names);
            // "/" sorts before letters ordinally, so the /dev names come first, with ttyS2 before
            // ttyS10 by number; ABC comes before the COM names, which follow numeric order.
            Assert.Equal(new[] { "/dev/ttyS2", "/dev/ttyS10", "ABC", "COM1", "COM2", "COM10" }, names);
        }
    }
}
