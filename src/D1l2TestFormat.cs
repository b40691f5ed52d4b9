/*
 * Adds a one-dimensional chart view for MICAPS data files whose header reads "diamond 33".
 * TestFormatByFileName records the file path, and TestFormatByHeader uses it to load the file into
 * a shared chartFrm and show that chart. InitializedUI must run first: it creates the hidden chart
 * inside the view panel and adds a toolbar button that toggles the chart. MapMessageHandler uses
 * the same recorded path and the choice set by the header test to find a station near a clicked
 * longitude/latitude. ToStringArray splits header and data lines into tokens.
 */
using System;
using System.IO;
using System.Collections;
using System.Resources;

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D; 

using ZedGraph;
namespace renvofen.micaps3
{
    /// <summary>
    /// TestFormat类是微启动MICAPS系统注册到TESTFORMAT扩展点上的扩展的类对象。主要
    /// 用于检查所调入的数据文件是否是在MICAPS中可以显示的，同时启动装载该数据文件的配置。
    /// 该类一定要继承自TestFormatClass这个类
    /// </summary>
    public class D1l2TestFormat : TestFormatClass ,IUserMessageHandler
    {
        private string stationFilePath;
        private double latitude;
        private double longitude;
        private string stationNumber;
        /// <summary>
        /// Set by TestFormatByFileName and read later by TestFormatByHeader and MapMessageHandler,
        /// so the file-name test must come before the other two.
        /// </summary>
        private string testedFileName;
        /// <summary>
        /// Holds the data type token from the last header that passed the test ("33");
        /// MapMessageHandler searches for stations only when it equals "33".
        /// </summary>
        private string choice;
        public Point lastpoint;
        public Point currpoint;
        private int lengthx;
        private int lengthy;
        /// <summary>
        /// Static, so every instance shares one chart form. The constructor sets it to null, so
        /// InitializedUI must run before any member that uses the chart.
        /// </summary>
        public static chartFrm chart1d;
        private int chartheight;
        /// <summary>
        /// Once set by OnMouseDown, nothing in this class sets it back to false.
        /// </summary>
        private bool moveState;
        public event UIMessage createdMessages;
        /// <summary>
        /// Ignores both arguments: when there are subscribers it always raises "DataReady" with
        /// testdata.tlp under DeployPath.
        /// </summary>
        public void FireUIMessage(string type, object param)
        {
            if (createdMessages != null)
                createdMessages("DataReady", DeployPath + "\\testdata.tlp");
        }

        public bool createUIMessage;
        public bool CreateUIMessage
        {
            get { return createUIMessage; }
        }
        public D1l2TestFormat()
        {
            chart1d = null;
            // Images for the toolbar button and the chart background are loaded from this folder
            // in InitializedUI.
            deployPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "/modual/d1l2";
            registeredName = "RENVOFEN_MICAPS3_D1L2";
            createUIMessage = true;

        }

        protected C_Map map;
        public C_Map Map
        {
            get { return map; }
            set { map = value; }
        }
        /// <summary>
        /// 调用该类的接口，首先设置地图对象和工具条及状态条
        /// </summary>
        /// <param name="map0"></param>
        /// <param name="viewArea"></param>
        /// <param name="ms"></param>
        /// <param name="ts"></param>
        /// <param name="userAddedTool"></param>
        public void InitializedUI(C_Map map0, Panel viewArea, MenuStrip ms, ToolStrip ts, ref ArrayList userAddedTool)
        {
            map = map0;
            // Create the graphic
            chart1d = new chartFrm();
            chart1d.Width = 740;
            chart1d.Height = 480;
            // A non-top-level form can be placed in viewArea as a child control; it stays hidden
            // until the button or a matching header shows it.
            chart1d.TopLevel = false;
            chart1d.Parent = viewArea;
            chart1d.Location = new System.Drawing.Point(0, 0);
            chart1d.Visible = false;
            chart1d.AutoSize = false;
            chart1d.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            chart1d.MouseDown += new MouseEventHandler(OnMouseDown);


            ToolStripSeparator separate = new ToolStripSeparator();
            ToolStripButton ts0 = new ToolStripButton();
            // Image.FromFile throws if tlnp.bmp is missing from deployPath, and then the button is
            // not added.
            ts0.Image = Image.FromFile(deployPath + "/tlnp.bmp");
            ts0.DisplayStyle = ToolStripItemDisplayStyle.Image;
            ts0.ImageTransparentColor = Color.Magenta;
            ts0.Name = "tlnpToolStripButton";
            ts0.Size = new System.Drawing.Size(23, 22);
            ts0.Text = "&一维图";
            ts0.Click += new EventHandler(ts0Clicked);
            // The separator is added before the button so that it sits between the host's tools
            // and this one.
            userAddedTool.Add(separate);
            userAddedTool.Add(ts0);

            chart1d.BackgroundImage = Image.FromFile(deployPath + "/mn.jpg");
        }
        /// <summary>
        /// 设置窗口尺寸
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void Resize(int width, int height)
        {

            // Only the height is kept, and the width argument is ignored.
            this.chartheight = height;
        }
        /// <summary>
        /// 响应用户按下一维工具条图标时的动作。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ts0Clicked(object sender, System.EventArgs e)
        {
            // Each click flips visibility. When the chart is shown, its position and 740x480 size
            // are reset and it is raised, and the active toolbar module name switches to the D1
            // module; when hidden, it goes back to the main module.
            chart1d.Visible = !chart1d.Visible;

            if (chart1d.Visible)
            {
                chart1d.Location = new System.Drawing.Point(0, 0);
                chart1d.Width = 740;
                chart1d.Height = 480;
                chart1d.AutoSize = false;
                chart1d.BringToFront();
                GlobalRes.currentToolBarRegisterModualName = "RENVOFEN_MICAPS3_D1";


            }
            else
            {
                GlobalRes.currentToolBarRegisterModualName = "RENVOFEN_MICAPS3_MAIN";
            }

        }
        /// <summary>
        /// 画图时鼠标响应动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMouseDown(object sender, MouseEventArgs e)
        {

            // Records the point of the first press only, because moveState is never cleared here.
            if (!moveState)
            {
                moveState = true;
                lastpoint.X = e.X;
                lastpoint.Y = e.Y;

            }

        }
        /// <summary>
        /// 查找所点位置附近的站号
        /// </summary>
        /// <param name="map0"></param>
        /// <param name="mouseId"></param>
        /// <param name="actionId"></param>
        /// <param name="KEYStatus"></param>
        /// <param name="scrPos"></param>
        /// <param name="lonlat"></param>
        /// <param name="objectsOnGraphic"></param>
        public void MapMessageHandler(C_Map map0, int mouseId, int actionId, int KEYStatus, Point scrPos, PointF lonlat, ArrayList objectsOnGraphic)
        {

            chart1d.Refresh();

            // Resets the result fields, so a click with no nearby station leaves stationNumber at
            // "-9999".
            stationFilePath = "-9999";//默认值
            latitude = -9999;
            longitude = -9999;
            stationNumber = "-9999";


            stationFilePath = testedFileName;




            if (choice == "33")
            {
                if (File.Exists(stationFilePath))
                {
                    using (StreamReader fl = new StreamReader(stationFilePath))
                    {
                        // The first two lines are read and discarded, and each following line is
                        // treated as a station record: token 1 is the station number, token 2 the
                        // longitude and token 3 the latitude.
                        string tmpfileline = fl.ReadLine();
                        tmpfileline = fl.ReadLine();
                        while ((tmpfileline = fl.ReadLine()) != null)
                        {

                            string[] line = ToStringArray(tmpfileline);
                            longitude = Convert.ToDouble(line[2]);
                            latitude = Convert.ToDouble(line[3]);

                            // Plain Euclidean distance in degrees. For example, a click at (116.5,
                            // 39.85) against a station at (116.47, 39.80) gives sqrt(0.03² +
                            // 0.05²) ≈ 0.058, which is at most 0.1, so it matches.
                            if (Math.Sqrt((lonlat.X - longitude) * (lonlat.X - longitude) + (lonlat.Y - latitude) * (lonlat.Y - latitude)) <= 0.1)
                            {
                                stationNumber = line[1];

                                // The first station within range wins; later stations in the file
                                // are not checked.
                                break;
                            }

                        }

                        fl.Close();
                    }
                }
            }

        }
        /// <summary>
        /// 从扩展名的角度判断该文件是否可以在系统中显示
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public override string TestFormatByFileName(string filename)
        {
            // Never accepts a file on its name alone; it only stores the path for the header test.
            testedFileName = filename;
            return "no";
        }
        /// <summary>
        /// 通过获得的XMLFLAG来判断用户选择的文件是否能显示
        /// </summary>
        /// <param name="xmlFlag"></param>
        /// <returns></returns>
        public override string TestFormatByXmlFlag(string xmlFlag)
        {
            if (xmlFlag == "RENVOFEN_MICAPS3_D1")
            {
                return "yes";
            }
            else
            {
                return "no";
            }

        }
        /// <summary>
        /// 将AI头文件的一行读出之后存入数组，以便读取其中的数值数据
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static string[] ToStringArray(string line)
        {
            // Index 0 receives the token count as a string, and tokens start at index 1. The array
            // always has 100 slots, and unused slots stay null.
            string[] strout = new string[100];

            int i, j = -1;
            bool old = false;
            int num = 1;
            int linelength = line.Length;
            if (linelength > 100)
            {
                linelength = 100;
            }

            for (i = 0; i < linelength; i++)
            {
                // Digits, '.', '-', ASCII letters and any character above 128 make up a token;
                // spaces and other characters end one.
                if ((line[i] >= '0' && line[i] <= '9') || (line[i] == '.') || (line[i] == '-') || (line[i] >= 'a' && line[i] <= 'z') || (line[i] >= 'A' && line[i] <= 'Z') || line[i] > 128)
                {
                    if (!old)
                    {
                        old = true;
                        j = i;
                    }
                }
                else
                {
                    if (old)
                    {
                        old = false;
                        // j marks where the current token began, so the substring runs from there
                        // to the first separator.
                        strout[num] = line.Substring(j, i - j);
                        num++;
                    }
                }
            }
            // A token still open at the end of the line is stored only when the line ends in a
            // digit; an empty line has no tokens.
            if (line.Length > 0 && (line[line.Length - 1] >= '0' && line[line.Length - 1] <= '9'))
            {
                strout[num] = line.Substring(j, line.Length - j);
                num++;
            }
            // For "diamond 33 test" the count is "2": "test" is still open at the end of the line
            // and does not end in a digit, so it is not stored.
            strout[0] = Convert.ToString(num - 1);
            return strout;
        }
        /// <summary>
        /// 从MICAPS数据头来判断该数据文件是否能显示
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public override string TestFormatByHeader(string header)
        {
            string result;
            result = "no";//默认值
            string[] strtmp;
            strtmp = ToStringArray(header);
            // A header with fewer than two tokens is rejected before tokens 1 and 2 are read.
            if (strtmp.Length < 2 || Convert.ToInt32(strtmp[0]) < 2)
            {
                result = "no";
                return result;
            }
            // The keyword check ignores case, but the type must be exactly "33"; only then is the
            // file loaded into the chart and the chart shown.
            if (strtmp[1].Trim().ToUpper() == "DIAMOND" && strtmp[2].Trim() == "33")
            {
                result = "yes";
                choice = strtmp[2].Trim();
                d1Filename = testedFileName;
                chart1d.readext(d1Filename);
                chart1d.Visible = true;
                chart1d.BringToFront();
            }
            // d1Filename is cleared on both paths, so it holds the path only while readext runs.
            d1Filename = null;
            return result;
        }

        /// <summary>
        /// Explicit implementation that passes through the base class name, "RENVOFEN_MICAPS3_D1L2"
        /// as set in the constructor.
        /// </summary>
        string IUserMessageHandler.RegisteredName
        {
            get { return base.RegisteredName; }
        }

        /// <summary>
        /// 一维变量
        /// </summary>
        public string d1Filename;
    }
}
