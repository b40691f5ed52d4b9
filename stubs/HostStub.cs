// Stand-in for the host program's plug-in interface: the host is not rebuilt here, and this holds
// only what the plug-in uses, so that it builds and can be loaded by the example host and the tests.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace renvofen.micaps3
{
    /// <summary>
    /// 注册到TESTFORMAT扩展点上的扩展的基类
    /// </summary>
    public abstract class TestFormatClass
    {
        protected string deployPath;
        protected string registeredName;
        public string DeployPath
        {
            get { return deployPath; }
        }
        public string RegisteredName
        {
            get { return registeredName; }
        }
        public abstract string TestFormatByFileName(string filename);
        public abstract string TestFormatByXmlFlag(string xmlFlag);
        public abstract string TestFormatByHeader(string header);
    }

    public delegate void UIMessage(string type, object param);

    /// <summary>
    /// 宿主调用的用户界面扩展接口
    /// </summary>
    public interface IUserMessageHandler
    {
        event UIMessage createdMessages;
        bool CreateUIMessage { get; }
        string RegisteredName { get; }
        void FireUIMessage(string type, object param);
        void InitializedUI(C_Map map0, Panel viewArea, MenuStrip ms, ToolStrip ts, ref ArrayList userAddedTool);
        void Resize(int width, int height);
        void MapMessageHandler(C_Map map0, int mouseId, int actionId, int KEYStatus, Point scrPos, PointF lonlat, ArrayList objectsOnGraphic);
    }

    /// <summary>
    /// 宿主的地图对象，插件只保存它
    /// </summary>
    public class C_Map
    {
    }

    public static class GlobalRes
    {
        public static string currentToolBarRegisterModualName;
    }
}
