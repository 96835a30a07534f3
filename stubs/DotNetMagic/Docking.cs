// Stand-in for Crownwood DotNetMagic (docking manager and tabs), written from how src/ calls it.
using System.Windows.Forms;
namespace Crownwood.DotNetMagic.Common { public enum VisualStyle { Office2003 } }
namespace Crownwood.DotNetMagic.Common.Serialization { internal class Placeholder { } }
namespace Crownwood.DotNetMagic.Forms { internal class Placeholder { } }
namespace Crownwood.DotNetMagic.Menus { public class MenuCommand { } }
namespace Crownwood.DotNetMagic.Controls { public enum VisualAppearance { MultiForm } public class TabControl : Control { } }
namespace Crownwood.DotNetMagic.Docking
{
	public enum State { DockTop, DockBottom }
	public class Content { }
	public class WindowContent : Control { }
	public class WindowContentTabbed : WindowContent { }
	public class DockingManager { }
}
