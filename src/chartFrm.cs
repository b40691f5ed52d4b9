using System;
using System.IO;

using System.Drawing;
using System.Windows.Forms;

using ZedGraph;
namespace renvofen.micaps3
{
    /// <summary>
    /// 一维图窗口：把diamond 33数据文件的每个站画成一条曲线
    /// </summary>
    public class chartFrm : Form
    {
        private static readonly Color[] colors = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown };
        private ZedGraphControl zedGraphControl1;
        public chartFrm()
        {
            zedGraphControl1 = new ZedGraphControl();
            zedGraphControl1.Dock = DockStyle.Fill;
            // The chart covers the whole window, so a press on it is a press on the window; ZedGraph
            // hides Control.MouseDown under its own event, so the handler goes on the Control one.
            ((Control)zedGraphControl1).MouseDown += delegate(object sender, MouseEventArgs e) { OnMouseDown(e); };
            Controls.Add(zedGraphControl1);
        }
        /// <summary>
        /// 读入diamond 33数据文件并画图，替换原有的曲线
        /// </summary>
        /// <param name="filename"></param>
        public void readext(string filename)
        {
            GraphPane pane = zedGraphControl1.GraphPane;
            pane.CurveList.Clear();
            // The first two lines are the header; station records start on the third line.
            using (StreamReader fl = new StreamReader(filename))
            {
                string tmpfileline = fl.ReadLine();
                pane.Title.Text = tmpfileline;
                tmpfileline = fl.ReadLine();
                while ((tmpfileline = fl.ReadLine()) != null)
                {
                    // Slot 1 is the station number, 2 and 3 its longitude and latitude, then its values.
                    string[] line = D1l2TestFormat.ToStringArray(tmpfileline);
                    PointPairList points = new PointPairList();
                    for (int i = 4; i <= Convert.ToInt32(line[0]); i++)
                    {
                        points.Add(i - 3, Convert.ToDouble(line[i]));
                    }
                    pane.AddCurve(line[1], points, colors[pane.CurveList.Count % colors.Length], SymbolType.Circle);
                }
            }
            zedGraphControl1.AxisChange();
            zedGraphControl1.Invalidate();
        }
    }
}
