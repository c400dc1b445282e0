/*
 * Exercises the adapter through the containers it builds and checks the mirrored controls it puts
 * on the form. xUnit makes a new instance for each test, so the constructor gives every test a
 * fresh form, adapter, config and log, plus an already built container for a File/Edit menu. The
 * class is also the IActionBar: its image callback and its click and status handlers append to
 * m_log, which the asserts read back in order. Dock, Bar and Item find the mirrored controls, and
 * BuildToolBar prepares the toolbar tests.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

using Core.Service.Plugin;
using Core.Service.SandBarAdapter;
using TD.SandBar;

/// <summary>
/// Each test joins the adapter as a host does: Initialize(form), then BuildContainer. The test
/// host's config (testhost.net48.exe.config) sets MenuDockStyle to "LeFt" and no ToolBarDockStyle.
/// </summary>
public class AdapterTests : IActionBar
{
	private Form m_form = new Form();
	private SandBarAdapter m_adapter = new SandBarAdapter();
	private Config m_config = new Config();
	private ArrayList m_log = new ArrayList();
	private string m_image = Path.Combine(Path.GetTempPath(), "sandbar-test.png");
	private MainMenu m_mainMenu;
	private ICmdUIContainer m_menu;

	public AdapterTests()
	{
		// A blank file at this path gives item 1.1 an image that exists.
		new Bitmap(16, 16).Save(this.m_image);
		this.m_config.Name = "Demo";
		this.m_adapter.Initialize(this.m_form);
		this.m_mainMenu = new MainMenu(new MenuItem[] {
			new MenuItem("File", new MenuItem[] { new MenuItem("Open", new EventHandler(Log)), new MenuItem("-"),
				new MenuItem("Exit", new MenuItem[] { new MenuItem("Now") }) }),
			new MenuItem("Edit", new MenuItem[] { new MenuItem("Copy") }) });
		this.m_mainMenu.MenuItems[0].MenuItems[2].Shortcut = Shortcut.CtrlQ;
		this.m_menu = this.m_adapter.BuildContainer(this.m_mainMenu, -1, true, this.m_config, this);
	}

	public ImageCallBackHandler ImageCallBack
	{
		get { return new ImageCallBackHandler(ImagePath); }
	}

	/// <summary>
	/// Gives item 1.1 an image, item 1.2 a file that does not exist, and the others none.
	/// </summary>
	private object ImagePath(object parentMenuItem, object menuItem, string parentPath, string position, Config config)
	{
		// Entries look like "1.2|1|Now": Now is the first child of Exit, whose path is 1.2 because
		// the separator is not counted.
		this.m_log.Add(parentPath + "|" + position + "|" + ((MenuItem)menuItem).Text);
		if(parentPath=="1")
			return position=="1" ? this.m_image : "missing.png";
		return "";
	}

	private void Log(object sender, EventArgs e)
	{
		this.m_log.Add("click " + ((MenuItem)sender).Text);
	}

	private void LogContainer(object sender, EventArgs e)
	{
		this.m_log.Add("container " + ((MenuItem)sender).Text);
	}

	private ToolBarContainer Dock(DockStyle dock)
	{
		foreach(Control control in this.m_form.Controls)
		{
			if(control.Dock==dock)
				return (ToolBarContainer)control;
		}
		return null;
	}

	/// <summary>
	/// The left container holds a single control (see the first test), so the mirrored menu bar is
	/// read from there.
	/// </summary>
	private MenuBar Bar
	{
		get { return (MenuBar)Dock(DockStyle.Left).Controls[0]; }
	}

	private MenuItemBase Item(int top, int sub)
	{
		// Indexes skip separators, since ItemCollection leaves them out: Item(0, 1) is Exit, not
		// the "-".
		return (MenuItemBase)((MenuItemBase)this.Bar.Buttons[top]).MenuItems[sub];
	}

	[Fact]
	public void InitializeDocksFourContainersAndMenuBarBySetting()
	{
		// Four controls, one container per edge; the menu bar sits alone in the left one and the
		// top one is still empty.
		Assert.Equal(4, this.m_form.Controls.Count);
		Assert.Single(Dock(DockStyle.Left).Controls);
		Assert.Empty(Dock(DockStyle.Top).Controls);
		Assert.NotNull(Dock(DockStyle.Bottom));
		Assert.NotNull(Dock(DockStyle.Right));
	}

	[Fact]
	public void BuildMirrorsMenusGroupsShortcutsAndImages()
	{
		MainMenu plugin = new MainMenu(new MenuItem[] { new MenuItem("Tools"), new MenuItem("Help") });
		// Insert index 0 puts the plug-in menus after File, and bShow false leaves them hidden.
		this.m_adapter.BuildContainer(plugin, 0, false, this.m_config, this);
		Assert.Equal(new string[] { "File", "Tools", "Help", "Edit" }, new string[] { this.Bar.Buttons[0].Text, this.Bar.Buttons[1].Text, this.Bar.Buttons[2].Text, this.Bar.Buttons[3].Text });
		Assert.True(((MenuItemBase)this.Bar.Buttons[0]).Visible);
		Assert.False(((MenuItemBase)this.Bar.Buttons[1]).Visible);
		// File's two mirrored items are Open and Exit; the separator becomes Exit's BeginGroup.
		Assert.Equal(2, ((MenuItemBase)this.Bar.Buttons[0]).MenuItems.Count);
		Assert.False(Item(0, 0).BeginGroup);
		Assert.True(Item(0, 1).BeginGroup);
		Assert.Equal(Shortcut.CtrlQ, Item(0, 1).Shortcut);
		Assert.Equal("Now", Item(0, 1).MenuItems[0].Text);
		// Item 1.1 gets the saved image, while 1.2's missing.png leaves it without one.
		Assert.NotNull(Item(0, 0).Image);
		Assert.Null(Item(0, 1).Image);
		Assert.True(this.m_log.Contains("1.2|1|Now"));
		Assert.True(this.m_log.Contains("2|1|Copy"));
	}

	[Fact]
	public void ClickRunsOriginalHandlersThenContainerClick()
	{
		((CmdUIContainer)this.m_menu).Click += new EventHandler(LogContainer);
		// The original Log handler runs before the container's Click, so the last two entries come
		// in that order.
		Item(0, 0).PerformClick();
		Assert.Equal(new object[] { "click Open", "container Open" }, this.m_log.GetRange(this.m_log.Count-2, 2).ToArray());
	}

	[Fact]
	public void AppendAddsConfiguredItemAndRefusesDuplicate()
	{
		this.m_config.Path = Path.Combine(Path.GetTempPath(), "sandbar");
		this.m_config.Icon = "icon.png";
		// A lower-case first letter still yields Shortcut.CtrlN.
		this.m_config.ShortCut = "ctrlN";
		new Bitmap(16, 16).Save(this.m_config.Path + "\\icon.png");
		// Appending to Edit (index 1) adds New after Copy with the config's icon and shortcut; a
		// second New is refused and the count stays 2.
		Assert.True(this.m_menu.Append(1, "New", new EventHandler(LogContainer)));
		Assert.False(this.m_menu.Append(1, "New", null));
		Assert.Equal(2, ((MenuItemBase)this.Bar.Buttons[1]).MenuItems.Count);
		Assert.NotNull(Item(1, 1).Image);
		Assert.Equal(Shortcut.CtrlN, Item(1, 1).Shortcut);
	}

	[Fact]
	public void RemoveByNameRemovesOnlyWhatIsThere()
	{
		// The first removal of Open succeeds; the second finds no Open and returns false, and Exit
		// moves to index 0.
		Assert.True(this.m_menu.Remove(0, "Open"));
		Assert.False(this.m_menu.Remove(0, "Open"));
		Assert.Equal("Exit", Item(0, 0).Text);
	}

	[Fact]
	public void StatusChangingSetsItemsOfOpenedMenu()
	{
		// Open is action 0 and Ten action 1; the crossed ActionIndex values map "1.1" to Open and
		// "1.10" to Ten, a path that File's two items never reach.
		string[] actions = new string[] { "Open", "Ten" };
		string[] indexes = new string[] { "1.10", "1.1" };
		for(int i=0;i<2;i++)
		{
			Core.Service.Plugin.Action action = new Core.Service.Plugin.Action();
			action.Name = actions[i];
			this.m_config.Actions.Add(action);
			ConfigMenuItem item = new ConfigMenuItem();
			item.Index = indexes[i];
			item.ActionIndex = 1-i;
			this.m_config.MenuItems.Add(item);
		}
		this.m_adapter.StatusChanging += new StatusEventHandler(OnStatusChanging);
		// Exit has no config entry, so the false set here must survive the status pass that
		// clicking File starts.
		Item(0, 1).Enabled = false;
		((MenuItemBase)this.Bar.Buttons[0]).PerformClick();
		Assert.Equal("Demo/Open", this.m_log[this.m_log.Count-1]);
		// Open took Enabled false from Demo/Open, the last action queried.
		Assert.False(Item(0, 0).Enabled);
		Assert.False(Item(0, 1).Enabled);
		Assert.True(Item(0, 1).Visible);
	}

	private void OnStatusChanging(string actionName, StatusEventArgs e)
	{
		this.m_log.Add(actionName);
		e.Enabled = actionName!="Demo/Open";
	}

	[Fact]
	public void RemoveAndShowTopLevelMenus()
	{
		// With insert index 1 the plug-in menus land after Edit, at bar buttons 2 and 3; Show(1,
		// 2, ...) and Remove(1, 2) reach those same two buttons, leaving only File and Edit.
		ICmdUIContainer plugin = this.m_adapter.BuildContainer(new MainMenu(new MenuItem[] { new MenuItem("Tools"), new MenuItem("Help") }), 1, false, this.m_config, this);
		plugin.Show(1, 2, true);
		Assert.True(((MenuItemBase)this.Bar.Buttons[2]).Visible && ((MenuItemBase)this.Bar.Buttons[3]).Visible);
		plugin.Remove(1, 2);
		Assert.Equal(2, this.Bar.Buttons.Count);
		Assert.Equal("Edit", this.Bar.Buttons[1].Text);
	}

	[Fact]
	public void ShowEnableAndCheckOneItemAndItsTwin()
	{
		MenuItem exit = this.m_mainMenu.MenuItems[0].MenuItems[2];
		MenuContainer menu = (MenuContainer)this.m_menu;
		// Each call changes both the Windows Forms item and its mirror, Item(0, 1).
		menu.Show(exit, false);
		menu.Enable(exit, false);
		menu.CheckMenu(exit, true);
		Assert.False(exit.Visible || exit.Enabled || Item(0, 1).Visible || Item(0, 1).Enabled);
		Assert.True(exit.Checked && Item(0, 1).Checked);
		// An item added after Build has no twin: only the Windows Forms item changes.
		MenuItem paste = this.m_mainMenu.MenuItems[1].MenuItems.Add("Paste");
		menu.CheckMenu(paste, true);
		Assert.True(paste.Checked);
	}

	[Fact]
	public void ModifyRebuildsTopLevelMenu()
	{
		MenuItem tools = new MenuItem("Tools");
		ICmdUIContainer plugin = this.m_adapter.BuildContainer(new MainMenu(new MenuItem[] { tools }), 1, true, this.m_config, this);
		tools.MenuItems.Add("Zoom");
		// Modify rebuilds the Tools mirror from its current children; the logged "1|1|Zoom" shows
		// that paths count within the plug-in's own menu, where Tools is 1, not by its position on
		// the bar.
		plugin.Modify(tools, 0, 0);
		Assert.Equal("Zoom", Item(2, 0).Text);
		Assert.Equal("1|1|Zoom", this.m_log[this.m_log.Count-1]);
		// A renamed item matches no menu bar button, and nothing is rebuilt.
		tools.Text = "Extras";
		int logged = this.m_log.Count;
		plugin.Modify(tools, 0, 0);
		Assert.Equal("Zoom", Item(2, 0).Text);
		// An unchanged log count shows that the image callback never ran.
		Assert.Equal(logged, this.m_log.Count);
	}

	[Fact]
	public void GetTextOfMenuItem()
	{
		Assert.Equal("Copy", this.m_menu.GetText(Item(1, 0)));
	}

	private System.Windows.Forms.ToolBar m_sourceBar;
	private string m_clicked;

	/// <summary>
	/// The source toolbar holds Cut, -, Copy and Paste with one 16x16 image; config items 1 and 2
	/// count buttons without the separator, so cut.png goes to Cut and missing.png to Copy.
	/// </summary>
	private CoolToolBarContainer BuildToolBar()
	{
		this.m_sourceBar = new System.Windows.Forms.ToolBar();
		this.m_sourceBar.ImageList = new ImageList();
		this.m_sourceBar.ImageList.Images.Add(new Bitmap(16, 16));
		string[] texts = new string[] { "Cut", "-", "Copy", "Paste" };
		foreach(string text in texts)
		{
			ToolBarButton button = new ToolBarButton(text);
			if(text=="-")
				button.Style = ToolBarButtonStyle.Separator;
			else
				button.ImageIndex = 0;
			this.m_sourceBar.Buttons.Add(button);
		}
		this.m_sourceBar.Tag = new ToolBarButtonClickEventHandler(Clicked);
		this.m_form.Controls.Add(this.m_sourceBar);
		this.m_config.Path = Path.Combine(Path.GetTempPath(), "sandbar");
		for(int i=1;i<=2;i++)
		{
			ConfigToolBarItem item = new ConfigToolBarItem();
			item.Index = i;
			item.Icon = i==1 ? "cut.png" : "missing.png";
			this.m_config.ToolBarItems.Add(item);
		}
		// 8x8, unlike the 16x16 ImageList image, so the asserts can tell which source a button's
		// image came from.
		new Bitmap(8, 8).Save(this.m_config.Path + "\\cut.png");
		return (CoolToolBarContainer)this.m_adapter.BuildContainer(this.m_sourceBar, 0, true, this.m_config, this);
	}

	private void Clicked(object sender, ToolBarButtonClickEventArgs e)
	{
		this.m_clicked = e.Button.Text;
	}

	private TD.SandBar.ToolBar SandBarToolBar
	{
		// With no ToolBarDockStyle set, the mirrored toolbar is the first control of the top
		// container.
		get { return (TD.SandBar.ToolBar)Dock(DockStyle.Top).Controls[0]; }
	}

	[Fact]
	public void ToolBarMirrorTakesTipsGroupsAndImages()
	{
		ICmdUIContainer container = BuildToolBar();
		Assert.Null(this.m_sourceBar.Parent);
		ArrayList buttons = new ArrayList();
		foreach(ButtonItem button in this.SandBarToolBar.Buttons)
			buttons.Add(button);
		// Three buttons: the separator becomes Copy's BeginGroup, and Copy's text is also its
		// tooltip.
		Assert.Equal(3, buttons.Count);
		Assert.Equal("Copy", ((ButtonItem)buttons[1]).ToolTipText);
		Assert.True(((ButtonItem)buttons[1]).BeginGroup);
		Assert.False(((ButtonItem)buttons[2]).BeginGroup);
		// Cut takes the 8-pixel file; Copy's missing.png gives no file image, so it keeps the
		// 16-pixel ImageList image.
		Assert.Equal(8, ((ButtonItem)buttons[0]).Image.Width);
		Assert.Equal(16, ((ButtonItem)buttons[1]).Image.Width);
		// Once it is back on the form, the source bar can be built again into the same container.
		this.m_form.Controls.Add(this.m_sourceBar);
		Assert.True(container.Build(this.m_sourceBar, 0, true));
	}

	[Fact]
	public void CanShowTextShowsAndClearsButtonTexts()
	{
		CoolToolBarContainer container = BuildToolBar();
		bool[] steps = new bool[] { true, false, true };
		foreach(bool show in steps)
		{
			container.CanShowText = show;
			// Hiding texts sets them to "", and showing them again restores "Copy".
			Assert.Equal(show ? "Copy" : "", this.SandBarToolBar.Buttons[1].Text);
		}
	}

	[Fact]
	public void ToolBarClickCallsHandlerInOriginalTag()
	{
		BuildToolBar();
		// Buttons[2] is Paste, counting without the separator.
		this.SandBarToolBar.Buttons[2].PerformClick();
		Assert.Equal("Paste", this.m_clicked);
	}

	[Fact]
	public void ToolBarRemoveClosesAndRemovesIt()
	{
		// Remove closes the bar and takes it out of the top container.
		Assert.True(BuildToolBar().Remove(-1, 1));
		Assert.Empty(Dock(DockStyle.Top).Controls);
	}

	[Fact]
	public void ContainerEnabledReachesToolBar()
	{
		// Disabling the container disables the mirrored toolbar.
		BuildToolBar().Enabled = false;
		Assert.False(this.SandBarToolBar.Enabled);
	}
}
