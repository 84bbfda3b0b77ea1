/*
 * Builds a 300×160 window holding four single-colour lamps on a panel, a four-colour lamp placed
 * directly on the form, and two buttons that open a log-path dialog and a serial settings window.
 * Results from both windows are only printed to the console. The log path is a local captured by
 * the button handler, so each new path dialog starts from the last confirmed path. Once the form
 * is shown, a background thread steps the four-colour lamp through its colours once a second until
 * the form closes.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using UniversalForm;

namespace Example
{
    /// <summary>
    /// UniversalForm的示例：四个单色灯，一个由后台线程每秒切换颜色的四色灯，日志路径和串口设置两个对话框。
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The first command-line argument replaces the default name, which is relative to the
            // working directory.
            string logPath = args.Length > 0 ? args[0] : "log.testgui";

            Form form = new Form();
            form.Text = "UniversalForm";
            form.ClientSize = new Size(300, 160);

            // 单色灯放在自己的Panel上，和四色灯的灯不同名。
            Panel panel = new Panel();
            panel.Bounds = new Rectangle(10, 10, 280, 50);
            form.Controls.Add(panel);
            new Paint_RedCircle(0, 0, 40, 40, panel);
            new Paint_GrayCircle(50, 0, 40, 40, panel);
            new Paint_GreenCircle(100, 0, 40, 40, panel);
            new Paint_YellowCircle(150, 0, 40, 40, panel);

            // The four-colour lamp adds one lamp of each colour to the form itself, as the lamp
            // tests show, so the single lamps cannot share that container.
            Paint_FourColorCircle fourColorCircle = new Paint_FourColorCircle(10, 70, 40, 40, form);

            Button logButton = new Button();
            logButton.Text = "日志路径";
            logButton.Bounds = new Rectangle(70, 80, 100, 25);
            logButton.Click += (sender, e) =>
            {
                // A new dialog is built on each click and seeded with the current path; the
                // handler writes the confirmed path back into the captured local.
                SavePath savePath = new SavePath(logPath);
                savePath.FilePathChange += (s, pathArgs) =>
                {
                    logPath = ((SavePath.FilePathChangeArgs)pathArgs).path;
                    Console.WriteLine("log path: " + logPath);
                };
                // Passing the form as owner makes the dialog modal, so this handler returns only
                // after it closes.
                savePath.ShowDialog(form);
            };
            form.Controls.Add(logButton);

            // 串口设置窗口只建一次，退出按钮只隐藏它。
            SerialPortSet serialPortSet = new SerialPortSet();
            // The event argument is cast to PortSet; its port is null when no port was chosen, and
            // that case is printed separately.
            serialPortSet.ReturnResult += (sender, e) =>
            {
                SerialPortSet.PortSet portSet = (SerialPortSet.PortSet)e;
                if (portSet.port == null)
                {
                    Console.WriteLine("serial: enable=" + portSet.enable + " port=none");
                }
                else
                {
                    Console.WriteLine("serial: enable=" + portSet.enable + " port=" + portSet.port.PortName
                        + " baud=" + portSet.port.BaudRate + " parity=" + portSet.port.Parity
                        + " data=" + portSet.port.DataBits + " stop=" + portSet.port.StopBits);
                }
            };
            Button serialButton = new Button();
            serialButton.Text = "串口设置";
            serialButton.Bounds = new Rectangle(180, 80, 100, 25);
            // Show is not modal, so the main form stays usable while settings are open, and the
            // same instance reappears with its earlier choices.
            serialButton.Click += (sender, e) => { serialPortSet.Show(); };
            form.Controls.Add(serialButton);

            // 后台线程每秒切换四色灯。
            form.Shown += (sender, e) =>
            {
                // The thread starts from Shown rather than before Run, so the lamps already have
                // handles when the first colour change is sent.
                Thread colorThread = new Thread(() =>
                {
                    ColorOfCustom[] colors = { ColorOfCustom.Red, ColorOfCustom.Gray, ColorOfCustom.Green, ColorOfCustom.Yellow, ColorOfCustom.None };
                    try
                    {
                        // The index wraps modulo 5, running 0,1,2,3,4,0,…; the fifth entry, None,
                        // turns every lamp off for one second.
                        for (int i = 0; ; i = (i + 1) % colors.Length)
                        {
                            fourColorCircle.SelectColorDisplay(colors[i]);
                            Thread.Sleep(1000);
                        }
                    }
                    // 窗口关闭后灯没有了句柄，Invoke抛出异常，线程结束。
                    catch (InvalidOperationException) { }
                });
                // As a background thread it does not keep the process alive after Run returns.
                colorThread.IsBackground = true;
                colorThread.Start();
            };

            Application.Run(form);
        }
    }
}
