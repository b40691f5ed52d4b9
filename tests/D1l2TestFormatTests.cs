/*
 * The tests drive D1l2TestFormat in the host's order of calls: InitializedUI first, then the file
 * named by its "DataReady" message goes through TestFormatByFileName and TestFormatByHeader. They
 * then check the static chart1d window, the toolbar button, map clicks and chart presses. Because
 * chart1d is static, every test reads the chart left by whichever plug-in last set it up.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using renvofen.micaps3;
using Xunit;
using ZedGraph;

public class D1l2TestFormatTests
{
    // The plug-in as the host starts it; tools receives what it hands back for the toolbar.
    static D1l2TestFormat Start(out ArrayList tools)
    {
        D1l2TestFormat plugin = new D1l2TestFormat();
        tools = new ArrayList();
        plugin.InitializedUI(new C_Map(), new Panel(), new MenuStrip(), new ToolStrip(), ref tools);
        return plugin;
    }

    // Opens the file that the plug-in's "DataReady" message names, as the host does.
    static string Open(D1l2TestFormat plugin)
    {
        string path = null;
        // The handler only stores the path, so Open depends on FireUIMessage raising "DataReady"
        // before it returns; otherwise path stays null.
        plugin.createdMessages += (type, param) => path = (string)param;
        plugin.FireUIMessage(null, null);
        plugin.TestFormatByFileName(path);
        return plugin.TestFormatByHeader(File.ReadLines(path).First());
    }

    static CurveList Curves()
    {
        // The cast expects the chart window's first child to be the ZedGraph control, which
        // chartFrm adds in its constructor.
        return ((ZedGraphControl)D1l2TestFormat.chart1d.Controls[0]).GraphPane.CurveList;
    }

    [Fact]
    public void Diamond33FileIsShownWithOneCurvePerStation()
    {
        ArrayList tools;
        D1l2TestFormat plugin = Start(out tools);
        Assert.Equal("yes", Open(plugin));
        Assert.True(D1l2TestFormat.chart1d.Visible);
        Assert.Equal(new[] { "54511", "58362", "59287" }, Curves().Select(c => c.Label.Text));
        // X starts at 1 because chartFrm plots the value in slot i at X = i - 3, and values begin
        // in slot 4.
        Assert.Equal(new[] { 1.0, 2, 3, 4, 5 }, Enumerable.Range(0, 5).Select(i => Curves()[0].Points[i].X));
        Assert.Equal(new[] { 3.2, 4.1, 5.0, 4.6, 3.7 }, Enumerable.Range(0, 5).Select(i => Curves()[1].Points[i].Y));
        // The count staying at 3 after a second open checks that curves are replaced rather than
        // appended.
        Open(plugin);
        Assert.Equal(3, Curves().Count);
    }

    [Theory]
    [InlineData("diamond 4 data")]
    [InlineData("diamond")]
    [InlineData("")]
    public void OtherHeadersAreRefused(string header)
    {
        Assert.Equal("no", new D1l2TestFormat().TestFormatByHeader(header));
    }

    [Fact]
    public void XmlFlagIsAcceptedOnlyForTheOneDimensionalModule()
    {
        D1l2TestFormat plugin = new D1l2TestFormat();
        Assert.Equal("yes", plugin.TestFormatByXmlFlag("RENVOFEN_MICAPS3_D1"));
        Assert.Equal("no", plugin.TestFormatByXmlFlag("RENVOFEN_MICAPS3_MAIN"));
    }

    [Fact]
    public void ToStringArrayCountsTokensAndKeepsAnOpenLastTokenOnlyAfterADigit()
    {
        // Slot 0 holds the token count; here comma, semicolon and space all separate tokens,
        // giving 3.
        Assert.Equal(new[] { "3", "a", "b.5", "-7" }, D1l2TestFormat.ToStringArray("a,b.5; -7").Take(4));
        // The trailing "x" is not kept, so the count is 1 and slot 2 stays null.
        Assert.Equal(new[] { "1", "54511", null }, D1l2TestFormat.ToStringArray("54511 x").Take(3));
    }

    [Fact]
    public void ToolbarButtonShowsThenHidesTheChart()
    {
        ArrayList tools;
        Start(out tools);
        // Index 1 of the handed-back items is taken as the chart toggle button.
        ToolStripButton button = (ToolStripButton)tools[1];
        button.PerformClick();
        Assert.True(D1l2TestFormat.chart1d.Visible);
        Assert.Equal("RENVOFEN_MICAPS3_D1", GlobalRes.currentToolBarRegisterModualName);
        button.PerformClick();
        Assert.False(D1l2TestFormat.chart1d.Visible);
        Assert.Equal("RENVOFEN_MICAPS3_MAIN", GlobalRes.currentToolBarRegisterModualName);
    }

    [Fact]
    public void MapClickFindsTheStationWithinATenthOfADegree()
    {
        ArrayList tools;
        D1l2TestFormat plugin = Start(out tools);
        Open(plugin);
        FieldInfo station = typeof(D1l2TestFormat).GetField("stationNumber", BindingFlags.NonPublic | BindingFlags.Instance);
        // The first point lies within a tenth of a degree of station 58362; the second lies just
        // outside, which leaves the marker value "-9999".
        plugin.MapMessageHandler(null, 0, 0, 0, Point.Empty, new PointF(121.4f, 31.45f), new ArrayList());
        Assert.Equal("58362", station.GetValue(plugin));
        plugin.MapMessageHandler(null, 0, 0, 0, Point.Empty, new PointF(121.6f, 31.4f), new ArrayList());
        Assert.Equal("-9999", station.GetValue(plugin));
    }

    [Fact]
    public void PressOnTheChartRecordsTheLastPoint()
    {
        ArrayList tools;
        D1l2TestFormat plugin = Start(out tools);
        // OnMouseDown is invoked on the ZedGraph control itself because chartFrm hooks
        // Control.MouseDown there and forwards it to the form.
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(D1l2TestFormat.chart1d.Controls[0], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 12, 34, 0) });
        Assert.Equal(new Point(12, 34), plugin.lastpoint);
    }
}
