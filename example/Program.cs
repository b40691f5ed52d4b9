// Example host: does the host program's part, so the plug-in can be started and used.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using renvofen.micaps3;

static class Program
{
    static D1l2TestFormat plugin = new D1l2TestFormat();

    // Opens a file as the host does when a user opens one.
    static void Open(string path)
    {
        plugin.TestFormatByFileName(path);
        plugin.TestFormatByHeader(File.ReadLines(path).First());
    }

    [STAThread]
    static void Main(string[] args)
    {
        Form main = new Form { Text = "diamond 33", Width = 800, Height = 600 };
        Panel view = new Panel { Dock = DockStyle.Fill };
        MenuStrip menu = new MenuStrip();
        ToolStrip tools = new ToolStrip();
        main.Controls.AddRange(new Control[] { view, tools, menu });
        C_Map map = new C_Map();
        ArrayList added = new ArrayList();
        plugin.InitializedUI(map, view, menu, tools, ref added);
        foreach (ToolStripItem item in added)
            tools.Items.Add(item);
        // The panel spans longitude 70..140 and latitude 55..15.
        view.MouseClick += (s, e) => plugin.MapMessageHandler(map, (int)e.Button, 0, 0, e.Location,
            new PointF(70 + 70f * e.X / view.Width, 55 - 40f * e.Y / view.Height), new ArrayList());
        view.SizeChanged += (s, e) => plugin.Resize(view.Width, view.Height);
        if (args.Length > 0)
            Open(args[0]);
        else if (plugin.CreateUIMessage)
        {
            plugin.createdMessages += (type, param) => { if (type == "DataReady") Open((string)param); };
            plugin.FireUIMessage(null, null);
        }
        Application.Run(main);
    }
}
