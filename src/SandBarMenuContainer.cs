/*
 * Mirrors a Windows Forms MainMenu onto the adapter's SandBar menu bar and keeps both in step.
 * Build adds one MenuBarItem per top-level item, and RouteMenu copies the submenus recursively,
 * storing each source MenuItem in the Tag of its SandBar item. Clicks come back through OnClick,
 * which replays them on the source item. Items are identified by dotted 1-based paths such as
 * "2.1.3" that count only non-separator items; these paths select Config entries and images. Show,
 * Enable and CheckMenu set the source item, then find its mirror by Tag with FindMenu.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using Core.Service.Plugin;
using TD.SandBar;

namespace Core.Service.SandBarAdapter
{
	public class SandBarMenuContainer : MenuContainer
	{
		private SandBarAdapter adapter=null;

		public SandBarMenuContainer(SandBarAdapter adapter)
		{
			this.adapter = adapter;
		}

		/// <summary>
		/// Copies the children of menu under bar. A "-" item is neither copied nor counted, but
		/// marks the next item with BeginGroup, so for A, -, B the paths are prev.1 and prev.2 and
		/// B starts a group. Image lookup failures go to the console, and the item is kept without
		/// an image.
		/// </summary>
		private void RouteMenu(System.Windows.Forms.MenuItem menu, MenuItemBase bar,string prev)
		{
			bool bGroup=false;
			int j=1;
			foreach(System.Windows.Forms.MenuItem item in menu.MenuItems)
			{
				if(item.Text=="-")
					bGroup=true;
				else 
				{
					MenuButtonItem mb=new MenuButtonItem(item.Text,new System.EventHandler(OnClick));
					mb.Tag=item;
					mb.Shortcut = item.Shortcut;
			
					if(this.Parent!=null && Parent.ImageCallBack!=null)
					{
						try
						{
						string path = (string)Parent.ImageCallBack(menu,item,prev,j.ToString(),Config);
						if( path!="" )
							mb.Image = System.Drawing.Image.FromFile(path);
						}
						catch(Exception ex)
						{
							Console.WriteLine(ex.Message);
						}
					}
					if(bGroup)
					{
						mb.BeginGroup=true;
						bGroup=false;
					}
					bar.MenuItems.Add(mb);
					RouteMenu(item,mb,prev+'.'+j.ToString());
					j++;
				}
			}
		}

		/// <summary>
		/// Walks already built SandBar items with the same numbering as the copying overload. For
		/// each path found in Config.MenuItems, it raises StatusChanging with Config.Name/action
		/// name, then applies the Enabled and Visible values the handlers left in the args.
		/// </summary>
		private void RouteMenu(MenuItemBase bar,string prev)
		{
			bool bGroup=false;
			int j=1;
			foreach(MenuItemBase item in bar.MenuItems)
			{
				if(item.Text=="-")
					bGroup=true;
				else 
				{
					ConfigMenuItem mitem=null;
					if(Config!=null)
					//遍历系统Menu对应的Config,以确定是否显示或激活该菜单.
					foreach(ConfigMenuItem ci in Config.MenuItems)
					{
						if(ci.Index==prev+'.'+j.ToString())
						{
							mitem=ci;
							break;
						}
					}

					if(mitem!=null)
					{
						Core.Service.Plugin.Action act = (Core.Service.Plugin.Action)Config.Actions[mitem.ActionIndex];
						StatusEventArgs s=new StatusEventArgs();
						adapter.OnStatusChanging(Config.Name+'/'+act.Name,s);
						item.Enabled=s.Enabled;
						item.Visible=s.Visible;
					}

					if(bGroup)
						bGroup=false;
					RouteMenu(item,prev+'.'+j.ToString());
					j++;
				}
			}
		}

		/// <summary>
		/// Tag holds the source MenuItem that Build or RouteMenu set.
		/// </summary>
		private void OnClick(object sender, EventArgs e)
		{
			MenuItemBase mb = sender as MenuItemBase;
			System.Windows.Forms.MenuItem  item = mb.Tag as System.Windows.Forms.MenuItem;
			// An opened top-level menu asks the host for the state of its items.
			if(mb is MenuBarItem)
				RouteMenu(mb,(item.Index+1).ToString());
			// The source item's Click handlers run first; the base class is then told, with the
			// source item as sender.
			item.PerformClick();
			base.OnClick(item,e );
		}


		#region IMenuUIContainer 成员

		protected override void OnEnableChanged(bool enable)
		{
			base.OnEnableChanged (enable);
		}

		protected override void OnVisibilityChanged(bool visible)
		{
			base.OnVisibilityChanged (visible);
		}

		private MenuBar MenuBar
		{
			get
			{
				return adapter.MenuBar;
			}
		}
		#endregion

		#region IMenuUIContainer 成员

		/*
		 cmd:菜单保存的入口，应为系统Menu类;
		 nInsertedIndex:菜单插入的位置;
		 */
		public override bool Build(object cmd, int nInsertedIndex, bool bShow)
		{
			this.Tag = cmd;
			System.Windows.Forms.Menu menu = cmd as System.Windows.Forms.Menu;
			if(menu==null)
				return false;
			if(! (menu is System.Windows.Forms.MainMenu))
				Debug.Assert(menu is System.Windows.Forms.MainMenu);

			// Items are taken from last to first, and each is inserted at nInsertedIndex+1, which
			// pushes earlier insertions right and keeps source order. For A, B, C with
			// nInsertedIndex 0, C goes to 1, then B, then A, ending as A, B, C at 1 to 3.
			for(int i=menu.MenuItems.Count-1;i>=0;i--)
			{
				System.Windows.Forms.MenuItem item = menu.MenuItems[i];
				MenuBarItem mb = new MenuBarItem(item.Text);
				MenuBar.Buttons.Insert( nInsertedIndex+1,mb );
				mb.Tag = item;
				mb.Activate+=new EventHandler(OnClick);
				//初如状态新建的菜单为不可见藏;
				if(bShow)
					mb.Visible = true;
				else
					mb.Visible = false;

				RouteMenu(item,mb, (i+1).ToString());
			}
			return true;
		}

		/// <summary>
		/// Adds an item under the top-level button at nIndex, refusing a missing parent or a child
		/// with the same text. The icon comes from Config.Path and Config.Icon, and only if that
		/// file exists.
		/// </summary>
		public override bool Append(int nIndex, string sName, EventHandler handler)
		{
			MenuItemBase parent = MenuBar.Buttons[nIndex] as MenuItemBase;
			if(parent==null)
				return false;
			for(int i=0;i<parent.MenuItems.Count;i++)
			{
				if(parent.MenuItems[i].Text==sName)
					return false;
			}
			MenuButtonItem mb=new MenuButtonItem(sName,handler);
			if(Config!=null)
			{
				string imagePath = Config.Path + '\\'+Config.Icon;
				if(System.IO.File.Exists(imagePath))
					mb.Image = System.Drawing.Image.FromFile(imagePath);
				if(Config.ShortCut!=null)
				{
					// Enum.Parse is case-insensitive here and throws on a name that is not a
					// Shortcut value.
					mb.Shortcut = (System.Windows.Forms.Shortcut)Enum.Parse(typeof(System.Windows.Forms.Shortcut),Config.ShortCut,true);
				}
			}
			parent.MenuItems.Add(mb);
			return true;
		}

		//移除父MainMenu项下的指定名称的菜单项.用法:
		//类似Remove(nIndex,"菜单名");......
		public override bool Remove(int nIndex, string sName)
		{
			MenuItemBase parent = adapter.MenuBar.Buttons[nIndex] as MenuItemBase;
			if(parent==null)
				return false;
			// Only the first child whose text matches is removed.
			for(int i=0;i<parent.MenuItems.Count;i++)
			{
				if(parent.MenuItems[i].Text==sName)
				{
					parent.MenuItems.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the count buttons from nIndex+1 on, the last first; indexes that are not menu
		/// items are skipped.
		/// </summary>
		public override bool Remove(int nIndex, int count)
		{
			for(int j=0;j<count;j++)
			{
				MenuItemBase parent = adapter.MenuBar.Buttons[nIndex+count-j] as MenuItemBase;
				if(parent==null)
					continue;
				adapter.MenuBar.Buttons.Remove(parent);
			}
			return true;
		}

		/// <summary>
		/// Covers the same buttons as Remove, and sets Enabled together with Visible.
		/// </summary>
		public override void Show(int startPos, int count, bool visible)
		{
			for(int j=0;j<count;j++)
			{
				MenuItemBase parent = adapter.MenuBar.Buttons[startPos+count-j] as MenuItemBase;
				if(parent==null)
					continue;
				parent.Visible = visible;
				parent.Enabled = visible;

			}
		}

		public override void Show(object item, bool visible)
		{
			MenuItem menu = item as MenuItem;
			if(menu==null)
				return;
			
			menu.Visible=visible;

			MenuItemBase mbase = FindMenu(menu) as MenuItemBase;
			if(mbase!=null)
				mbase.Visible=visible;
		}

		public override void Enable(object item, bool enable)
		{
			MenuItem menu = item as MenuItem;
			if(menu==null)
				return;
			
			menu.Enabled=enable;

			MenuItemBase mbase = FindMenu(menu) as MenuItemBase;
			if(mbase!=null)
				mbase.Enabled=enable;
		}

		public override string GetText(object cmd)
		{
			//菜单的气泡文本为menu的名称
			MenuItemBase menubase=cmd as MenuItemBase;
			return (menubase.Text);
		}

		public override void Modify(object cmd, int position, int count)
		{
			MenuBarItem mb = null;
			
			System.Windows.Forms.MenuItem mi= cmd as System.Windows.Forms.MenuItem;
			// The top-level button is found by text, so the first button whose text equals mi's is
			// the one rebuilt.
			for(int i=0;i<adapter.MenuBar.Buttons.Count ;i++)
			{
				if(adapter.MenuBar.Buttons[i].Text ==mi.Text )
				{
					mb = adapter.MenuBar.Buttons[i] as MenuBarItem;
					break;
				}
			}
			if(mb==null)
				return;
			//取消原来的菜单项,在行新构建菜单.
			mb.MenuItems.Clear();			
			// The path is the position in the source menu, as in Build.
			RouteMenu(mi,mb,(mi.Index+1).ToString());
		}
		#endregion

		public override void CheckMenu(MenuItem item, bool check)
		{
			item.Checked=check;
			MenuItemBase mbase = FindMenu(item) as MenuItemBase;
			if(mbase!=null)
				mbase.Checked=check;
		}

		/// <summary>
		/// Depth-first search across every menu bar button and its descendants, comparing each Tag
		/// to src by reference; it returns null when no mirror exists.
		/// </summary>
		public object FindMenu(System.Windows.Forms.MenuItem src)
		{
			MenuItemBase mi=null;
			foreach(MenuItemBase btn in adapter.MenuBar.Buttons)
			{
				mi=btn.Tag==src ? btn : FindMenu(src,btn);
				if(mi!=null)
				{
					break;
				}
			}
			return mi;
		}

		private MenuItemBase FindMenu(System.Windows.Forms.MenuItem src,MenuItemBase btn)
		{
			MenuItemBase mi=null;
			foreach(MenuButtonItem item in btn.MenuItems)
			{
				System.Windows.Forms.MenuItem m=item.Tag as System.Windows.Forms.MenuItem;
				if(m==src)
				{
					mi=item;
					break;
				}
				mi=FindMenu(src,item);
				if(mi!=null)
				{	
					break;
				}
			}
			return mi;
		}
	}
}
