/*
 * Builds a window with a label, a Windows Forms main menu and a toolbar, and hands the menu and
 * toolbar to the adapter with one "Demo" Config before running the message loop. The status
 * handler is attached and Initialize called before either BuildContainer call, the same order the
 * tests use. Clicks come back through the original handlers: menu items reach OnMenuClick, and
 * toolbar buttons reach the handler kept in the toolbar's Tag. OnMenuClick sets m_opened on Open
 * and OnStatusChanging reads it, so Save turns enabled once Open has run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Core.Service.Plugin;
using Core.Service.SandBarAdapter;

namespace Example
{
	/// <summary>
	/// A short host: hands the adapter its form, a menu and a toolbar, and answers the status
	/// queries with one rule: "Demo/Save" stays disabled until "Demo/Open" has run.
	/// </summary>
	public class Program : IActionBar
	{
		private Label m_label = new Label();
		private string m_openIcon;
		/// <summary>
		/// Set once Open is clicked and never cleared.
		/// </summary>
		private bool m_opened;

		[STAThread]
		public static void Main()
		{
			new Program().Run();
		}

		private void Run()
		{
			Form form = new Form();
			form.Text = "SandBar adapter example";
			this.m_label.Dock = DockStyle.Fill;
			form.Controls.Add(this.m_label);

			SandBarAdapter adapter = new SandBarAdapter();
			adapter.StatusChanging += new StatusEventHandler(OnStatusChanging);
			adapter.Initialize(form);

			EventHandler click = new EventHandler(OnMenuClick);
			MainMenu menu = new MainMenu(new MenuItem[] {
				new MenuItem("File", new MenuItem[] { new MenuItem("Open", click), new MenuItem("Save", click),
					new MenuItem("-"), new MenuItem("Exit", click, Shortcut.CtrlQ) }),
				new MenuItem("Help", new MenuItem[] { new MenuItem("About", click) }) });

			ToolBar toolBar = new ToolBar();
			toolBar.ImageList = new ImageList();
			toolBar.ImageList.Images.Add(Placeholder(Color.SteelBlue));
			toolBar.ImageList.Images.Add(Placeholder(Color.Goldenrod));
			string[] texts = new string[] { "Open", "Save", "-", "About" };
			for(int i=0;i<texts.Length;i++)
			{
				ToolBarButton button = new ToolBarButton(texts[i]);
				// A "-" text becomes a separator; the other buttons pick images by position: Open
				// (i=0) gets image 0, Save (i=1) image 1, About (i=3) image 1.
				if(texts[i]=="-")
					button.Style = ToolBarButtonStyle.Separator;
				else
					button.ImageIndex = i%2;
				toolBar.Buttons.Add(button);
			}
			// The toolbar's click handler travels in Tag; the tests show that the mirrored buttons
			// call the handler found there.
			toolBar.Tag = new ToolBarButtonClickEventHandler(OnToolBarClick);
			form.Controls.Add(toolBar);

			Config config = new Config();
			config.Name = "Demo";
			config.Path = Path.Combine(Path.GetTempPath(), "example");
			config.Icon = "open.png";
			config.ShortCut = "CtrlN";
			// The config paths join with '\\': on Linux that is part of the file name.
			this.m_openIcon = config.Path + '\\' + config.Icon;
			Placeholder(Color.SeaGreen).Save(this.m_openIcon);
			string[] actions = new string[] { "Open", "Save" };
			for(int i=0;i<actions.Length;i++)
			{
				Core.Service.Plugin.Action action = new Core.Service.Plugin.Action();
				action.Name = actions[i];
				config.Actions.Add(action);
				ConfigMenuItem menuItem = new ConfigMenuItem();
				// Menu paths are 1-based, so Open becomes "1.1" and Save "1.2", the first two
				// items of File; ActionIndex ties each path to the Action of the same name.
				menuItem.Index = "1." + (i+1);
				menuItem.ActionIndex = i;
				config.MenuItems.Add(menuItem);
			}
			ConfigToolBarItem toolBarItem = new ConfigToolBarItem();
			// Index 1 is the first button that is not a separator, Open, and its icon is the file
			// saved above.
			toolBarItem.Index = 1;
			toolBarItem.Icon = config.Icon;
			config.ToolBarItems.Add(toolBarItem);

			adapter.BuildContainer(menu, -1, true, config, this);
			adapter.BuildContainer(toolBar, 0, true, config, this);
			Application.Run(form);
		}

		private static Image Placeholder(Color color)
		{
			// A 16x16 bitmap with a 12x12 square inset by 2 pixels; the border is left unfilled.
			Bitmap image = new Bitmap(16, 16);
			using(Graphics graphics = Graphics.FromImage(image))
				graphics.FillRectangle(new SolidBrush(color), 2, 2, 12, 12);
			return image;
		}

		public ImageCallBackHandler ImageCallBack
		{
			get { return new ImageCallBackHandler(ImagePath); }
		}

		/// <summary>
		/// File/Open (path "1", position "1") gets an image; the other items none.
		/// </summary>
		private object ImagePath(object parentMenuItem, object menuItem, string parentPath, string position, Config config)
		{
			return parentPath=="1" && position=="1" ? this.m_openIcon : "";
		}

		private void OnStatusChanging(string actionName, StatusEventArgs e)
		{
			// Only Demo/Save is touched; every other action keeps the StatusEventArgs defaults,
			// enabled and visible.
			if(actionName=="Demo/Save")
				e.Enabled = this.m_opened;
		}

		private void OnMenuClick(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			if(item.Text=="Open")
				this.m_opened = true;
			this.m_label.Text = "Menu: " + item.Text;
		}

		private void OnToolBarClick(object sender, ToolBarButtonClickEventArgs e)
		{
			this.m_label.Text = "Toolbar: " + e.Button.Text;
		}
	}
}
