/*
 * Supplies WinForms pieces for a test tool: four single-colour round lamp controls, a holder that
 * stacks one of each at the same spot and shows one at a time, a dialog that picks a log file
 * path, and a form that configures a serial port. Each lamp adds itself to the parent passed to
 * its constructor. On every paint it fills a circle and clips its own Region to that ellipse. The
 * serial form scans port names on a worker thread, hands the result back to the UI thread with
 * Invoke, and limits rescans with a one-shot 5 s timer. The chosen settings go back to the caller
 * inside the PortSet object raised through ReturnResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using UniversalProject;
using System.Drawing.Drawing2D;
using System.Threading;
using System.IO.Ports;

namespace UniversalForm
{
    #region 结构体
    /// <summary>
    /// Each lamp colour picks one lamp control in Paint_FourColorCircle.SelectColorDisplay; None
    /// hides all four.
    /// </summary>
    public enum ColorOfCustom { Red, Gray, Green, Yellow, None }
    #endregion


    #region 画灯
        /// <summary>
        /// 画红灯
        /// </summary>
        public class Paint_RedCircle : System.Windows.Forms.Control
        {
            /// <summary>
            /// Leaves size, position and parent at their Control defaults; nothing is added to any
            /// container.
            /// </summary>
            public Paint_RedCircle()
                : base()
            {

            }
            /// <summary>
            /// With isUnique true, the lamp joins the parent only if no child there already has the
            /// name "RedCircle"; otherwise the object is built but stays without a parent. With
            /// isUnique false, or when the parent has no children, it is added directly, and in the
            /// empty-parent case Name is never assigned.
            /// </summary>
            public Paint_RedCircle(int x, int y, int width, int height, System.Windows.Forms.Control control, bool isUnique = true)
                : base()
            {
                this.Size = new System.Drawing.Size(width, height);
                this.Location = new System.Drawing.Point(x, y);
                if (isUnique && control.Controls.Count > 0)
                {
                    Name = "RedCircle";
                    // Trace with children named "a" and "b": i=0 misses; i=1 misses and is the
                    // last index, so this lamp is added and Count becomes 3. At i=2 the loop finds
                    // the lamp itself by name and breaks, so it is added exactly once.
                    for (int i = 0; i < control.Controls.Count; i++)
                    {
                        if (control.Controls[i].Name == Name)
                        {
                            // A match means a lamp with the same name already lives in the parent,
                            // so this instance is left unattached.
                            break;
                        }
                        else if (i == control.Controls.Count - 1)
                        {
                            control.Controls.Add(this);
                        }
                    }

                    return;
                }
                control.Controls.Add(this);
            }

            /// <summary>
            /// The fill is drawn after the outline, so it covers most of the black edge inside the
            /// ellipse.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                Rectangle rc = new Rectangle(0, 0, this.Width, this.Height);
                // Stock Brushes and Pens are shared system objects and are not disposed here.
                Brush brush = Brushes.Red;
                Pen pen = Pens.Black;

                e.Graphics.DrawEllipse(pen, rc);
                e.Graphics.FillEllipse(brush, rc); 
                base.OnPaint(e);

                // 创建一个椭圆区域
                GraphicsPath FormPath;
                FormPath = new GraphicsPath();
                FormPath.AddEllipse(0, 0, Width, Height);
                // The old Region is kept until the new one is assigned and then disposed, so each
                // repaint releases the region it replaces.
                System.Drawing.Region oldRegion = this.Region;
                // Clipping the control to the ellipse keeps the corners outside the circle from
                // painting or taking clicks, so the parent shows through there.
                this.Region = new System.Drawing.Region(FormPath);
                FormPath.Dispose();
                if (oldRegion != null) oldRegion.Dispose();
            }
        }

        /// <summary>
        /// 画白灯
        /// </summary>
        public class Paint_GrayCircle : System.Windows.Forms.Control
        {
            public Paint_GrayCircle()
                : base()
            {

            }
            /// <summary>
            /// Works like the red lamp, but its uniqueness check uses the name "GrayCircle", so
            /// lamps of different colours never block each other.
            /// </summary>
            public Paint_GrayCircle(int x, int y, int width, int height, System.Windows.Forms.Control control, bool isUnique = true)
                : base()
            {
                this.Size = new System.Drawing.Size(width, height);
                this.Location = new System.Drawing.Point(x, y);
                if (isUnique && control.Controls.Count > 0)
                {
                    // Uniqueness is by name, so a second Paint_FourColorCircle on the same parent
                    // leaves its gray lamp unattached.
                    Name = "GrayCircle";
                    for (int i = 0; i < control.Controls.Count; i++)
                    {
                        if (control.Controls[i].Name == Name)
                        {
                            break;
                        }
                        else if (i == control.Controls.Count - 1)
                        {
                            control.Controls.Add(this);
                        }
                    }

                    return;
                }
                control.Controls.Add(this);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Rectangle rc = new Rectangle(0, 0, this.Width, this.Height);
                Brush brush = Brushes.Gray;
                // This pen is created on each paint and disposed right after the outline is drawn,
                // unlike the stock pens the other lamps use.
                Pen pen = new Pen(System.Drawing.Color.Black);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                e.Graphics.DrawEllipse(pen, rc);
                pen.Dispose();
                e.Graphics.FillEllipse(brush, rc);
                base.OnPaint(e);

                // 创建一个椭圆区域
                GraphicsPath FormPath;
                FormPath = new GraphicsPath();
                FormPath.AddEllipse(0, 0, Width, Height);
                System.Drawing.Region oldRegion = this.Region;
                this.Region = new System.Drawing.Region(FormPath);
                FormPath.Dispose();
                if (oldRegion != null) oldRegion.Dispose();
            }
        }

        /// <summary>
        /// 画绿灯
        /// </summary>
        public class Paint_GreenCircle : System.Windows.Forms.Control
        {
            public Paint_GreenCircle()
                : base()
            {

            }
            /// <summary>
            /// Same add-to-parent rule as the red lamp, keyed on the name "GreenCircle".
            /// </summary>
            public Paint_GreenCircle(int x, int y, int width, int height, System.Windows.Forms.Control control, bool isUnique = true)
                : base()
            {
                this.Size = new System.Drawing.Size(width, height);
                this.Location = new System.Drawing.Point(x, y);
                if (isUnique && control.Controls.Count > 0)
                {
                    Name = "GreenCircle";
                    for (int i = 0; i < control.Controls.Count; i++)
                    {
                        if (control.Controls[i].Name == Name)
                        {
                            break;
                        }
                        else if (i == control.Controls.Count - 1)
                        {
                            control.Controls.Add(this);
                        }
                    }

                    return;
                }
                control.Controls.Add(this);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Rectangle rc = new Rectangle(0, 0, this.Width, this.Height);
                Brush brush = Brushes.Green;
                Pen pen = Pens.Black;

                e.Graphics.DrawEllipse(pen, rc);
                e.Graphics.FillEllipse(brush, rc);
                base.OnPaint(e);

                // 创建一个椭圆区域
                GraphicsPath FormPath;
                FormPath = new GraphicsPath();
                FormPath.AddEllipse(0, 0, Width, Height);
                System.Drawing.Region oldRegion = this.Region;
                // The region is rebuilt from the current Width and Height on every paint, so a
                // resized lamp gets a matching clip on its next paint.
                this.Region = new System.Drawing.Region(FormPath);
                FormPath.Dispose();
                if (oldRegion != null) oldRegion.Dispose();
            }
        }

        /// <summary>
        /// 画黄灯
        /// </summary>
        public class Paint_YellowCircle : System.Windows.Forms.Control
        {
            public Paint_YellowCircle()
                : base()
            {

            }
            /// <summary>
            /// Same add-to-parent rule as the red lamp, keyed on the name "YellowCircle".
            /// </summary>
            public Paint_YellowCircle(int x, int y, int width, int height, System.Windows.Forms.Control control, bool isUnique = true)
                : base()
            {
                this.Size = new System.Drawing.Size(width, height);
                this.Location = new System.Drawing.Point(x, y);
                if (isUnique && control.Controls.Count > 0)
                {
                    Name = "YellowCircle";
                    for (int i = 0; i < control.Controls.Count; i++)
                    {
                        if (control.Controls[i].Name == Name)
                        {
                            break;
                        }
                        else if (i == control.Controls.Count - 1)
                        {
                            control.Controls.Add(this);
                        }
                    }

                    return;
                }
                control.Controls.Add(this);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Rectangle rc = new Rectangle(0, 0, this.Width, this.Height);
                Brush brush = Brushes.Yellow;
                Pen pen = Pens.Black;

                e.Graphics.DrawEllipse(pen, rc);
                e.Graphics.FillEllipse(brush, rc);
                // base.OnPaint runs after the circle is drawn, so Paint event subscribers draw on
                // top of it.
                base.OnPaint(e);

                // 创建一个椭圆区域
                GraphicsPath FormPath;
                FormPath = new GraphicsPath();
                FormPath.AddEllipse(0, 0, Width, Height);
                System.Drawing.Region oldRegion = this.Region;
                this.Region = new System.Drawing.Region(FormPath);
                FormPath.Dispose();
                if (oldRegion != null) oldRegion.Dispose();
            }
        }

        /// <summary>
        /// 在同一位置画四色灯，每次只显示一种颜色。
        /// </summary>
        public class Paint_FourColorCircle
        {
            /// <summary>
            /// All four lamps get the same x, y, width, height and parent, so they overlap exactly
            /// and only their visibility decides which colour is seen.
            /// </summary>
            private Paint_RedCircle paint_RedCircle;
            private Paint_GrayCircle paint_GrayCircle;
            private Paint_GreenCircle paint_GreenCircle;
            private Paint_YellowCircle paint_YellowCircle;
            /// <summary>
            /// The parent control, kept so SelectColorDisplay can give it focus.
            /// </summary>
            private Control colorControl;

            /// <summary>
            ///  构造
            /// </summary>
            /// <param name="x">位置坐标，x，y都是坐标，不是长度。</param>
            /// <param name="y">位置坐标，x，y都是坐标，不是长度。</param>
            /// <param name="width">画布大小。</param>
            /// <param name="height">画布大小。</param>
            /// <param name="control">在那个控件上画。</param>
            public Paint_FourColorCircle(int x, int y, int width, int height, Control control)
            {
                this.colorControl = control;

                // Gray is created first. Each lamp is skipped if the parent already holds a lamp
                // with the same name, and a skipped lamp never appears even when selected. Until
                // the first SelectColorDisplay call all four keep the Control default of Visible
                // true.
                paint_GrayCircle = new Paint_GrayCircle(x, y, width, height, control);
                paint_RedCircle = new Paint_RedCircle(x, y, width, height, control);
                paint_GreenCircle = new Paint_GreenCircle(x, y, width, height, control);
                paint_YellowCircle = new Paint_YellowCircle(x, y, width, height, control);
            }

            delegate void SelectColorDisplayDelegate(ColorOfCustom color);
            /// <summary>
            /// Callable from any thread: a call off the UI thread is re-issued through the gray
            /// lamp's Invoke, and the caller waits until it finishes. Example: Green hides gray,
            /// red and yellow and shows green. A value outside the enum reaches default and changes
            /// nothing.
            /// </summary>
            public void SelectColorDisplay(ColorOfCustom color)
            {
                if (paint_GrayCircle.InvokeRequired)
                {
                    SelectColorDisplayDelegate eh = new SelectColorDisplayDelegate(SelectColorDisplay);
                    this.paint_GrayCircle.Invoke(eh, new object[] { color });
                    return;
                }

                // Focus moves to the parent on every call, before any visibility changes.
                colorControl.Focus();

                switch (color)
                {
                    case ColorOfCustom.Red:
                        paint_GrayCircle.Visible = false;
                        paint_RedCircle.Visible = true;
                        paint_GreenCircle.Visible = false;
                        paint_YellowCircle.Visible = false;
                        break;
                    case ColorOfCustom.Gray:
                        paint_GrayCircle.Visible = true;
                        paint_RedCircle.Visible = false;
                        paint_GreenCircle.Visible = false;
                        paint_YellowCircle.Visible = false;
                        break;
                    case ColorOfCustom.Green:
                        paint_GrayCircle.Visible = false;
                        paint_RedCircle.Visible = false;
                        paint_GreenCircle.Visible = true;
                        paint_YellowCircle.Visible = false;
                        break;
                    case ColorOfCustom.Yellow:
                        paint_GrayCircle.Visible = false;
                        paint_RedCircle.Visible = false;
                        paint_GreenCircle.Visible = false;
                        paint_YellowCircle.Visible = true;
                        break;
                    case ColorOfCustom.None:
                        paint_GrayCircle.Visible = false;
                        paint_RedCircle.Visible = false;
                        paint_GreenCircle.Visible = false;
                        paint_YellowCircle.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }



    #endregion


    #region 日志输出
        /// <summary>
        /// 用于设置测试log路径。
        /// </summary>
        public class SavePath : System.Windows.Forms.Form
        {
            /// <summary>
            /// True only after Confirm is clicked with a non-empty path; Cancel resets it to false.
            /// The caller reads it through IsConfirmEnter once the form closes.
            /// </summary>
            bool isConfirmEnter;
            /// <summary>
            /// Starts as the constructor argument, is replaced on Load and by each Set Path click,
            /// and is the value Confirm reports.
            /// </summary>
            string path;
            public bool IsConfirmEnter
            {
                get
                {
                    return isConfirmEnter;
                }
            }
            public string Path
            {
                get
                {
                    return path;
                }
            }

            public SavePath(string _path)
                :base()
            {
                InitializeComponent();
                // Assigned after InitializeComponent but before the form is shown, so the Load
                // handler sees the caller's path as its seed.
                path = _path;
            }

            #region Delegation Define
            /// <summary>
            /// Carries the chosen path. FilePathChange is typed as plain EventHandler, so
            /// subscribers must cast the EventArgs to this class to read path.
            /// </summary>
            public class FilePathChangeArgs : EventArgs
            {
                public string path;
                public FilePathChangeArgs(string _path)
                {
                    this.path = _path;
                }
            }
            public event EventHandler FilePathChange;
            #endregion

            #region Button Event

            /// <summary>
            /// With a null or empty path nothing is reported and IsConfirmEnter keeps its previous
            /// value; the form closes either way.
            /// </summary>
            private void savePath_Confirm_button_Click(object sender, System.EventArgs e)
            {
                if (!String.IsNullOrEmpty(path))
                {
                    isConfirmEnter = true;
                    if (this.FilePathChange != null)
                    {
                        // The event is raised before Close, so subscribers run while the form is
                        // still open.
                        this.FilePathChange(this, new FilePathChangeArgs(path));
                    }
                }
                this.Close();
            }

            private void savePath_SetPath_button_Click(object sender, System.EventArgs e)
            {
                // Replaces path with whatever DialogFilePath.ReturnSavePath returns, seeded with
                // the current path, and shows it in path_label.
                path = DialogFilePath.ReturnSavePath(DialogFilePath.ExtensionType.自定义, path, true);
                path_label.Text = path;
            }

            private void savePath_Load(object sender, System.EventArgs e)
            {
                // On first show the path comes from DialogFilePath.ReturnOpenPath rather than the
                // save variant, seeded with the constructor value.
                path = DialogFilePath.ReturnOpenPath(DialogFilePath.ExtensionType.自定义, path, false);
                path_label.Text = path;
            }

            private void savePath_Canncel_button_Click(object sender, System.EventArgs e)
            {
                // Cancel clears the flag even after an earlier confirm, so the caller sees the
                // last button pressed.
                this.isConfirmEnter = false;
                this.Close();
            }
            #endregion

            #region 窗体设计

            private System.ComponentModel.IContainer components = null;
            private System.Windows.Forms.Label label1;
            private System.Windows.Forms.GroupBox groupBox1;
            private System.Windows.Forms.GroupBox groupBox2;
            private System.Windows.Forms.Label path_label;
            private System.Windows.Forms.Button savePath_Confirm_button;
            private System.Windows.Forms.Button savePath_Canncel_button;
            private System.Windows.Forms.SaveFileDialog savePath_saveFileDialog;
            internal System.Windows.Forms.Button savePath_SetPath_button;

            /// <summary>
            /// Releases the component container, then lets Form dispose the child controls.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Creates and places the controls and wires the Load and button Click handlers; the
            /// handlers above run only through this wiring.
            /// </summary>
            private void InitializeComponent()
            {
                this.label1 = new System.Windows.Forms.Label();
                this.groupBox1 = new System.Windows.Forms.GroupBox();
                this.groupBox2 = new System.Windows.Forms.GroupBox();
                this.path_label = new System.Windows.Forms.Label();
                this.savePath_SetPath_button = new System.Windows.Forms.Button();
                this.savePath_Confirm_button = new System.Windows.Forms.Button();
                this.savePath_Canncel_button = new System.Windows.Forms.Button();
                this.savePath_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                this.groupBox1.SuspendLayout();
                this.groupBox2.SuspendLayout();
                this.SuspendLayout();
                // 
                // label1
                // 
                this.label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                this.label1.Location = new System.Drawing.Point(6, 17);
                this.label1.Name = "label1";
                this.label1.Size = new System.Drawing.Size(265, 49);
                this.label1.TabIndex = 0;
                this.label1.Text = "请确认log文件保存路径，建议保存本地路径，否则会影响软件运行速度。";
                // 
                // groupBox1
                // 
                this.groupBox1.Controls.Add(this.label1);
                this.groupBox1.Location = new System.Drawing.Point(12, 12);
                this.groupBox1.Name = "groupBox1";
                this.groupBox1.Size = new System.Drawing.Size(277, 69);
                this.groupBox1.TabIndex = 2;
                this.groupBox1.TabStop = false;
                this.groupBox1.Text = "说明:";
                // 
                // groupBox2
                // 
                this.groupBox2.Controls.Add(this.path_label);
                this.groupBox2.Controls.Add(this.savePath_SetPath_button);
                this.groupBox2.Location = new System.Drawing.Point(12, 87);
                this.groupBox2.Name = "groupBox2";
                this.groupBox2.Size = new System.Drawing.Size(277, 256);
                this.groupBox2.TabIndex = 3;
                this.groupBox2.TabStop = false;
                this.groupBox2.Text = "路径;";
                // 
                // path_label
                // 
                this.path_label.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                this.path_label.Location = new System.Drawing.Point(7, 17);
                this.path_label.Name = "path_label";
                this.path_label.Size = new System.Drawing.Size(264, 207);
                this.path_label.TabIndex = 0;
                // 
                // savePath_SetPath_button
                // 
                this.savePath_SetPath_button.Location = new System.Drawing.Point(196, 227);
                this.savePath_SetPath_button.Name = "savePath_SetPath_button";
                this.savePath_SetPath_button.Size = new System.Drawing.Size(75, 23);
                this.savePath_SetPath_button.TabIndex = 4;
                this.savePath_SetPath_button.Text = "设置路径";
                this.savePath_SetPath_button.UseVisualStyleBackColor = true;
                this.savePath_SetPath_button.Click += new System.EventHandler(this.savePath_SetPath_button_Click);
                // 
                // savePath_Confirm_button
                // 
                this.savePath_Confirm_button.Location = new System.Drawing.Point(55, 353);
                this.savePath_Confirm_button.Name = "savePath_Confirm_button";
                this.savePath_Confirm_button.Size = new System.Drawing.Size(75, 23);
                this.savePath_Confirm_button.TabIndex = 5;
                this.savePath_Confirm_button.Text = "确认";
                this.savePath_Confirm_button.UseVisualStyleBackColor = true;
                this.savePath_Confirm_button.Click += new System.EventHandler(this.savePath_Confirm_button_Click);
                // 
                // savePath_Canncel_button
                // 
                this.savePath_Canncel_button.Location = new System.Drawing.Point(169, 353);
                this.savePath_Canncel_button.Name = "savePath_Canncel_button";
                this.savePath_Canncel_button.Size = new System.Drawing.Size(75, 23);
                this.savePath_Canncel_button.TabIndex = 6;
                this.savePath_Canncel_button.Text = "取消";
                this.savePath_Canncel_button.UseVisualStyleBackColor = true;
                this.savePath_Canncel_button.Click += new System.EventHandler(this.savePath_Canncel_button_Click);
                // 
                // savePath_saveFileDialog
                // 
                this.savePath_saveFileDialog.AddExtension = false;
                this.savePath_saveFileDialog.DefaultExt = "txt";
                this.savePath_saveFileDialog.Filter = "自定义(*.testgui)|*.testgui|文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";
                this.savePath_saveFileDialog.InitialDirectory = "D:\\\\TestGUIlog\\\\";
                this.savePath_saveFileDialog.Title = "设置路径";
                // 
                // SavePath
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.ClientSize = new System.Drawing.Size(301, 384);
                this.Controls.Add(this.savePath_Canncel_button);
                this.Controls.Add(this.savePath_Confirm_button);
                this.Controls.Add(this.groupBox2);
                this.Controls.Add(this.groupBox1);
                this.Name = "savePath";
                this.Text = "设置保存路径";
                this.Load += new System.EventHandler(this.savePath_Load);
                this.groupBox1.ResumeLayout(false);
                this.groupBox2.ResumeLayout(false);
                this.ResumeLayout(false);
            }
            #endregion

        }

    #endregion



    #region 串口设置GUI
    /// <summary>
    /// 串口设置窗口
    /// </summary>
    public class SerialPortSet : System.Windows.Forms.Form
    {
        #region 数据
        
        /// <summary>
        /// The same instance is the EventArgs passed to ReturnResult, so subscribers read port and
        /// enable from it directly. It is created with the form and never replaced.
        /// </summary>
        public PortSet portSet = new PortSet();
         
        /// <summary>
        /// 定时器控制循环更新画面数据。
        /// </summary>
        System.Windows.Forms.Timer loopTimer;

        /// <summary>
        /// 是否刷新画面
        /// </summary>
        bool isRefreshGUI = true;
        /// <summary>
        /// 设置串口状态。
        /// </summary>
        public class PortSet : EventArgs 
        {
            // 串口的状态。
            public System.IO.Ports.SerialPort port;
            /// <summary>
            /// Set true by a successful open-button press or when a refresh finds the given port
            /// already open; the open button's close branch sets it back to false.
            /// </summary>
            public bool enable;
        }

        delegate void UpdateItemsDelegate(bool isButtonActv);
        #endregion

        #region 构造、析构

        /// <summary>
        /// Raised with portSet by the cancel button every time, and from FormClosed only when
        /// enable is true.
        /// </summary>
        public event EventHandler ReturnResult;

        public SerialPortSet(System.IO.Ports.SerialPort _port = null)
            : base()
        {
            InitializeComponent();
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SerialPortSet_FormClosed);
            // Opening the drop-down asks for a rescan without changing button state; during the
            // throttle window it does nothing.
            this.name_comboBox.DropDown += (sender, e) => { this.UpdateItemsToComboBox(false); };

            this.loopTimer = new System.Windows.Forms.Timer();
            // One-shot timer: the first Tick stops it and reopens the refresh gate, so a new scan
            // can start at most once per 5 s after each finished scan.
            loopTimer.Tick += (sender, e) => 
            {
                loopTimer.Stop();
                isRefreshGUI = true; 
            }; 
            this.loopTimer.Interval = 5000;

            if (_port != null)
            {
                // A given port is kept as portSet.port. Its settings later select the combo
                // entries, and its name is left out of the busy-port probe.
                this.portSet.port = _port;
            }
        }
        #endregion

        #region Form事件

        /// <summary>
        /// 返回设置结果。
        /// </summary>
        void SerialPortSet_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Cancel only hides the form, so this path reports only when the form is actually
            // closed with enable set.
            if (portSet.enable && this.ReturnResult != null)
            {
                this.ReturnResult(this, this.portSet);
            }
        }

        void SerialPortSet_Load(object sender, System.EventArgs e)
        {
            // 窗口首次加载时，初始化数据。
            if (portSet.port == null)
            {
                // Without a given port the combos take defaults from the designer lists: "9600",
                // "Even", "8" and "1". The name combo shows its placeholder entry until the scan
                // replaces the list.
                this.name_comboBox.SelectedIndex = 0;
                this.baudRate_comboBox.SelectedIndex = 2;
                this.parity_comboBox.SelectedIndex = 2;
                this.dataBits_comboBox.SelectedIndex = 3;
                this.stopBits_comboBox.SelectedIndex = 0;
            }
            // 初始化
            UpdateItemsToComboBox(true);
        }

        /// <summary>
        /// 更新串口号到下拉列表。
        /// </summary>
        void UpdateItemsToComboBox(bool isButtonActv = false)
        {
            // Returns while a scan runs or the 5 s throttle is active, leaving the list unchanged.
            if (!isRefreshGUI) return;
            // The gate is closed here, on the UI thread, before the worker starts, so a second
            // call (for example from the drop-down) cannot launch another scan.
            isRefreshGUI = false;

            // 获取计算机所有的串口，把COM号递增排序。
            string[] comName = System.IO.Ports.SerialPort.GetPortNames();

            // The worker probes each name except the current port's by opening it for 100 ms, and
            // appends "|使用中" to any name that throws on open. Probing happens only when
            // portSet.port is set; with no port, every name is listed unmarked.
            Thread refreshGUI = new Thread(delegate()
            {
                // One SerialPort object is reused for every probe, changing only its PortName.
                System.IO.Ports.SerialPort tmpPort = new SerialPort();
                // 递增排
                SortFunctionClass.QuickSort(comName);
                if (comName != null && comName.Length != 0)
                {
                    for (int i = 0; i < comName.Length; i++)
                    {
                        try
                        {
                            // The current port is skipped, so its name stays unmarked and IndexOf
                            // below can find it. Example: port COM3 with names COM1 and COM3, COM1
                            // busy, gives "COM1|使用中" and "COM3", and COM3 is selected at index 1.
                            if (this.portSet.port != null && this.portSet.port.PortName != comName[i])
                            {
                                tmpPort.PortName = comName[i];
                                tmpPort.Open();
                                Thread.Sleep(100);
                                tmpPort.Close();
                            }
                        }
                        catch { comName[i] += "|使用中"; }

                    }
                }


                // Invoke blocks the worker until the UI thread has rebuilt the list. A form closed
                // during the scan has no handle left, so Invoke throws and the next call scans again.
                try
                {
                    // The combo lists may only be touched on the UI thread, so the rebuild runs
                    // inside Invoke.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        // 清除之前存在的选项。
                        this.name_comboBox.Items.Clear();
                        // 添加comName里的内容到ComboBox中。
                        this.name_comboBox.Items.AddRange(comName);
                        if (this.portSet.port != null && this.name_comboBox.Items.Count > 0)
                        {
                            // Each combo picks the entry matching the port's setting and falls
                            // back to index 0 when it is not listed; for example, a baud rate of
                            // 57600 selects "1200".
                            this.name_comboBox.SelectedIndex = this.name_comboBox.Items.IndexOf(this.portSet.port.PortName) == -1 ? 0 : this.name_comboBox.Items.IndexOf(this.portSet.port.PortName);
                            this.baudRate_comboBox.SelectedIndex = this.baudRate_comboBox.Items.IndexOf(this.portSet.port.BaudRate.ToString()) == -1 ? 0 : this.baudRate_comboBox.Items.IndexOf(this.portSet.port.BaudRate.ToString());
                            this.parity_comboBox.SelectedIndex = this.parity_comboBox.Items.IndexOf(this.portSet.port.Parity.ToString()) == -1 ? 0 : this.parity_comboBox.Items.IndexOf(this.portSet.port.Parity.ToString());
                            this.dataBits_comboBox.SelectedIndex = this.dataBits_comboBox.Items.IndexOf(this.portSet.port.DataBits.ToString()) == -1 ? 0 : this.dataBits_comboBox.Items.IndexOf(this.portSet.port.DataBits.ToString());
                            // StopBits.Two maps to "2" and any other value to "1".
                            this.stopBits_comboBox.SelectedIndex = this.stopBits_comboBox.Items.IndexOf(this.portSet.port.StopBits == StopBits.Two ? "2" : "1") == -1 ? 0 : this.stopBits_comboBox.Items.IndexOf(this.portSet.port.StopBits == StopBits.Two ? "2" : "1");
                            // An already open port counts as enabled; enable is never cleared
                            // here.
                            if (this.portSet.port.IsOpen) this.portSet.enable = true;
                            // Locks the combos and switches the button to its close text when
                            // enabled; drop-down refreshes pass false and skip this.
                            if (isButtonActv) ButtonControl(!this.portSet.enable);
                        }
                        else if (this.name_comboBox.Items.Count > 0)
                        {
                            // 否则就把ComboBox初始化到第0项。
                            this.name_comboBox.SelectedIndex = 0;
                        }
                        // The gate stays closed until the timer ticks, which gives the 5 s
                        // throttle.
                        isRefreshGUI = false;
                        loopTimer.Start();
                    }));
                }
                catch (InvalidOperationException) { isRefreshGUI = true; }
            });

            if (!refreshGUI.IsAlive)
            {
                refreshGUI.Start();
            }
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// Hides rather than closes, so the form and portSet stay alive for reuse, and reports
        /// portSet whether or not enable is set.
        /// </summary>
        private void cancel_button_Click(object sender, System.EventArgs e)
        {
            // 退出。
            this.Visible = false;
            if (this.ReturnResult != null)
            {
                this.ReturnResult(this, this.portSet);
            }
        }

        private void open_button_Click(object sender, System.EventArgs e)
        {
            // The button's text holds the open/closed state, so this string must match the one
            // ButtonControl writes.
            if (this.open_button.Text == "打开串口")
            {
                try
                {
                    // An already open port is left untouched and only marked enabled. Otherwise a
                    // new SerialPort replaces portSet.port.
                    if (this.portSet.port == null || !this.portSet.port.IsOpen)
                    {
                        this.portSet.port = new System.IO.Ports.SerialPort();
                        // The selected item text becomes the port name as is, including any "|使用中"
                        // suffix added by the scan.
                        this.portSet.port.PortName = this.name_comboBox.SelectedItem.ToString();
                        // 打开串口申请systemio1级，判定是否port被占用，打开
                        this.portSet.port.Open();
                        Thread.Sleep(50);
                        this.portSet.port.Close();
                        // 后续打开串口可以共享systemio2级通讯
                        this.portSet.port.BaudRate = System.Convert.ToInt32(this.baudRate_comboBox.SelectedItem.ToString());
                        // The cast relies on the parity combo order None, Odd, Even, Mark, Space
                        // matching the Parity enum values 0 to 4.
                        this.portSet.port.Parity = (System.IO.Ports.Parity)this.parity_comboBox.SelectedIndex;
                        this.portSet.port.DataBits = System.Convert.ToInt32(this.dataBits_comboBox.SelectedItem.ToString());
                        // "1" and "2" cast to StopBits.One and StopBits.Two, whose numeric values
                        // are 1 and 2.
                        this.portSet.port.StopBits = (System.IO.Ports.StopBits)System.Convert.ToInt32(this.stopBits_comboBox.SelectedItem.ToString());
                        this.portSet.port.DtrEnable = false;
                        this.portSet.port.RtsEnable = false;
                        try
                        {
                            this.portSet.port.ParityReplace = 0x00;
                        }
                        // Mono的SerialPort没有实现ParityReplace。
                        catch (NotImplementedException) { }
                    }
                    this.portSet.enable = true;
                    ButtonControl(!this.portSet.enable);
                }
                catch (Exception er)
                {
                    // Any failure, including a null SelectedItem or text that is not a number,
                    // shows the message and keeps the combos editable.
                    MessageBox.Show(er.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                // Only the flag is cleared; the SerialPort object is neither closed nor released
                // here.
                this.portSet.enable = false;
                ButtonControl(!this.portSet.enable);
            }
        }
        #endregion

        /// <summary>
        /// enable means the settings can be edited. True unlocks the five combos and shows the open
        /// text; false locks them and shows the close text, which open_button_Click reads as the
        /// open state.
        /// </summary>
        void ButtonControl(bool enable)
        {
            this.name_comboBox.Enabled = enable;
            this.baudRate_comboBox.Enabled = enable;
            this.parity_comboBox.Enabled = enable;
            this.dataBits_comboBox.Enabled = enable;
            this.stopBits_comboBox.Enabled = enable;
            if (enable)
            {
                this.open_button.Text = "打开串口";
            }
            else
            {
                this.open_button.Text = "关闭串口";
            }
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        #region 窗体设计

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox stopBits_comboBox;
        private System.Windows.Forms.ComboBox dataBits_comboBox;
        private System.Windows.Forms.ComboBox parity_comboBox;
        private System.Windows.Forms.ComboBox baudRate_comboBox;
        private System.Windows.Forms.ComboBox name_comboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button open_button;
        private System.Windows.Forms.Button cancel_button;

        /// <summary>
        /// Releases the component container, then lets Form dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The item order in these lists matters: Load's default indices, the Parity cast and the
        /// StopBits conversion all depend on it.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.stopBits_comboBox = new System.Windows.Forms.ComboBox();
            this.dataBits_comboBox = new System.Windows.Forms.ComboBox();
            this.parity_comboBox = new System.Windows.Forms.ComboBox();
            this.baudRate_comboBox = new System.Windows.Forms.ComboBox();
            this.name_comboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.open_button = new System.Windows.Forms.Button();
            this.cancel_button = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.stopBits_comboBox);
            this.groupBox1.Controls.Add(this.dataBits_comboBox);
            this.groupBox1.Controls.Add(this.parity_comboBox);
            this.groupBox1.Controls.Add(this.baudRate_comboBox);
            this.groupBox1.Controls.Add(this.name_comboBox);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 238);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "串口配置";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // stopBits_comboBox
            // 
            this.stopBits_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopBits_comboBox.FormattingEnabled = true;
            this.stopBits_comboBox.Items.AddRange(new object[] {
            "1",
            "2"});
            this.stopBits_comboBox.Location = new System.Drawing.Point(96, 179);
            this.stopBits_comboBox.Name = "stopBits_comboBox";
            this.stopBits_comboBox.Size = new System.Drawing.Size(96, 20);
            this.stopBits_comboBox.TabIndex = 1;
            // 
            // dataBits_comboBox
            // 
            this.dataBits_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataBits_comboBox.FormattingEnabled = true;
            this.dataBits_comboBox.Items.AddRange(new object[] {
            "5",
            "6",
            "7",
            "8"});
            this.dataBits_comboBox.Location = new System.Drawing.Point(96, 144);
            this.dataBits_comboBox.Name = "dataBits_comboBox";
            this.dataBits_comboBox.Size = new System.Drawing.Size(96, 20);
            this.dataBits_comboBox.TabIndex = 1;
            // 
            // parity_comboBox
            // 
            this.parity_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parity_comboBox.FormattingEnabled = true;
            this.parity_comboBox.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even",
            "Mark",
            "Space"});
            this.parity_comboBox.Location = new System.Drawing.Point(96, 110);
            this.parity_comboBox.Name = "parity_comboBox";
            this.parity_comboBox.Size = new System.Drawing.Size(96, 20);
            this.parity_comboBox.TabIndex = 1;
            // 
            // baudRate_comboBox
            // 
            this.baudRate_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRate_comboBox.FormattingEnabled = true;
            this.baudRate_comboBox.Items.AddRange(new object[] {
            "1200",
            "2400",
            "9600",
            "38400",
            "115200",
            "460800",
            "691200",
            "921600"});
            this.baudRate_comboBox.Location = new System.Drawing.Point(96, 77);
            this.baudRate_comboBox.Name = "baudRate_comboBox";
            this.baudRate_comboBox.Size = new System.Drawing.Size(96, 20);
            this.baudRate_comboBox.TabIndex = 1;
            // 
            // name_comboBox
            // 
            this.name_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.name_comboBox.FormattingEnabled = true;
            this.name_comboBox.Items.AddRange(new object[] {
            "COM99|使用中"});
            this.name_comboBox.Location = new System.Drawing.Point(96, 45);
            this.name_comboBox.Name = "name_comboBox";
            this.name_comboBox.Size = new System.Drawing.Size(96, 20);
            this.name_comboBox.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(26, 182);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "停止位";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(26, 113);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "校验方式";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(26, 147);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "数据位";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(26, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "波特率";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "串口号";
            // 
            // open_button
            // 
            this.open_button.Location = new System.Drawing.Point(29, 266);
            this.open_button.Name = "open_button";
            this.open_button.Size = new System.Drawing.Size(75, 23);
            this.open_button.TabIndex = 1;
            this.open_button.Text = "打开串口";
            this.open_button.UseVisualStyleBackColor = true;
            this.open_button.Click += new System.EventHandler(this.open_button_Click);
            // 
            // cancel_button
            // 
            this.cancel_button.Location = new System.Drawing.Point(129, 266);
            this.cancel_button.Name = "cancel_button";
            this.cancel_button.Size = new System.Drawing.Size(75, 23);
            this.cancel_button.TabIndex = 1;
            this.cancel_button.Text = "退出";
            this.cancel_button.UseVisualStyleBackColor = true;
            this.cancel_button.Click += new System.EventHandler(this.cancel_button_Click);
            // 
            // SerialPortSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(251, 309);
            this.Controls.Add(this.cancel_button);
            this.Controls.Add(this.open_button);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SerialPortSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.SerialPortSet_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

    }
    #endregion
}
