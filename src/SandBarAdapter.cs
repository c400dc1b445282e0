/*
 * Hosts SandBar menu and toolbar containers on a Windows Forms main window and turns source Menu
 * or ToolBar objects into SandBar counterparts. Initialize must run first, because it creates the
 * SandBarManager and the four dock containers that the other members read. BuildContainer picks a
 * menu or toolbar container by the source's type. Those containers call back here for the menu bar
 * and the toolbar dock, and to raise StatusChanging so the host can set the enabled and visible
 * state of configured actions. Placement comes from the MenuDockStyle and ToolBarDockStyle
 * application settings.
 */
using System;
using System.Windows.Forms;
using System.Configuration;

using TD.SandBar;
using Core.Service.Plugin;

namespace Core.Service.SandBarAdapter
{
	public sealed class SandBarAdapter:IToolStripAdapter
	{

		private System.Windows.Forms.Form m_mainWnd;
		private TD.SandBar.ToolBarContainer m_topSandBarDock;
		/// <summary>
		/// Set only in Initialize; GetContainer, ToolBarDock and MenuBar all dereference it.
		/// </summary>
		private TD.SandBar.SandBarManager sandBarManager;

		public event StatusEventHandler StatusChanging;

		public SandBarAdapter()
		{
			
		}

		public void Initialize(System.Windows.Forms.Form mainWnd)
		{
			this.m_mainWnd = mainWnd;
			this.sandBarManager = new TD.SandBar.SandBarManager();

			this.m_topSandBarDock = new TD.SandBar.ToolBarContainer();
			TD.SandBar.ToolBarContainer bottomSandBarDock = new TD.SandBar.ToolBarContainer();
			TD.SandBar.ToolBarContainer leftSandBarDock = new TD.SandBar.ToolBarContainer();
			TD.SandBar.ToolBarContainer rightSandBarDock = new TD.SandBar.ToolBarContainer();
			// Layout stays suspended on all four containers while they are configured and added to
			// the form, and is resumed in the last block.
			this.m_topSandBarDock.SuspendLayout();
			bottomSandBarDock.SuspendLayout();
			leftSandBarDock.SuspendLayout();
			rightSandBarDock.SuspendLayout();
			this.sandBarManager.BottomContainer = bottomSandBarDock;
			this.sandBarManager.LeftContainer = leftSandBarDock;
			this.sandBarManager.RightContainer = rightSandBarDock;
			this.sandBarManager.TopContainer = this.m_topSandBarDock;
			this.sandBarManager.OwnerForm =mainWnd;

			
			//添加菜单界面
			//对于菜单项默认设置加入到topSandBar;
			TD.SandBar.MenuBar mBar = new MenuBar();
			// The menu bar goes into the container named by the MenuDockStyle setting, which works
			// only because the manager's containers are already assigned above.
			GetContainer(MenuDockStyle).Controls.Add( mBar );


			// 
			// topSandBarDock
			// 
			this.m_topSandBarDock.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_topSandBarDock.Manager = this.sandBarManager;
			this.m_topSandBarDock.Name = "topSandBarDock";
			
			// 
			// bottomSandBarDock
			// 
			bottomSandBarDock.Dock = System.Windows.Forms.DockStyle.Bottom;
			bottomSandBarDock.Manager = this.sandBarManager;
			bottomSandBarDock.Name = "bottomSandBarDock";
			// 
			// leftSandBarDock
			// 
			leftSandBarDock.Dock = System.Windows.Forms.DockStyle.Left;
			leftSandBarDock.Manager = this.sandBarManager;
			leftSandBarDock.Name = "leftSandBarDock";
			// 
			// rightSandBarDock
			// 
			rightSandBarDock.Dock = System.Windows.Forms.DockStyle.Right;
			rightSandBarDock.Manager = this.sandBarManager;
			rightSandBarDock.Name = "rightSandBarDock";

			mainWnd.Controls.Add(bottomSandBarDock);
			mainWnd.Controls.Add(leftSandBarDock);
			mainWnd.Controls.Add(rightSandBarDock);
			mainWnd.Controls.Add(this.m_topSandBarDock);

			bottomSandBarDock.ResumeLayout();
			leftSandBarDock.ResumeLayout();
			rightSandBarDock.ResumeLayout();
			this.m_topSandBarDock.ResumeLayout();
		}

		/* bShow: 表示生成的菜单是否显示。false-不显示, true-显示
		 */
		public ICmdUIContainer BuildContainer(object source,int nInsertedIndex, bool bShow, Config config,IActionBar actionBar)
		{
			// A Menu source gets a menu container and a ToolBar source gets a toolbar container.
			// Config and the action bar are set before Build, which reads Config.
			ICmdUIContainer parent=null;
			//如果菜单可生成，
			if(source is System.Windows.Forms.Menu)
				parent =new SandBarMenuContainer(this) ;
			else if(source is System.Windows.Forms.ToolBar)
				parent = new SandBarToolBarContainer(this);

			parent.Config=config;
			parent.Parent=actionBar;
			// The result of Build is ignored.
			parent.Build(source,nInsertedIndex, bShow);

			return parent;
		}

		/// <summary>
		/// Subscribers receive the action name and can set Enabled and Visible on e, which the
		/// caller reads back.
		/// </summary>
		internal void OnStatusChanging(string actionName,StatusEventArgs e)
		{
			if(StatusChanging!=null)
				StatusChanging(actionName,e);
		}

		//Support stringStyle!!!
		internal TD.SandBar.ToolBarContainer ToolBarDock
		{
			get
			{
				return GetContainer(ToolBarDockStyle);
			}
		}
		/// <summary>
		/// Maps a setting to a container case-insensitively. Null, empty or unknown values fall
		/// back to the top container, so a missing ToolBarDockStyle puts toolbars on top, while
		/// "Left" gives the left one.
		/// </summary>
		private TD.SandBar.ToolBarContainer GetContainer(string dockStyle)
		{
			if(dockStyle==null)
				dockStyle="";
			switch(dockStyle.ToLower())
			{
				case "left":
					return sandBarManager.LeftContainer;
				case "right":
					return sandBarManager.RightContainer;
				case "top":
					return sandBarManager.TopContainer;
				case "bottom":
					return sandBarManager.BottomContainer;
				default:
					return sandBarManager.TopContainer;
			}

		}

		private string MenuDockStyle
		{
			get
			{
				return ConfigurationSettings.AppSettings["MenuDockStyle"];
			}
		}
		private string ToolBarDockStyle
		{
			get
			{
				return ConfigurationSettings.AppSettings["ToolBarDockStyle"];
			}
		}
		internal TD.SandBar.MenuBar MenuBar
		{
			get
			{
				return sandBarManager.MenuBar;
			}
		}
	}
}
