/*
 * Replaces a Windows Forms ToolBar with a SandBar ToolBar built from its buttons and docked in the
 * adapter's toolbar container. Build copies each non-separator button, using its text as the
 * tooltip, and takes the image from a configured icon file or else from the source ImageList. It
 * then removes the source toolbar from its parent. Clicks are routed back by tool_ButtonClick,
 * which finds the source button with the same text and invokes the click handler kept in the
 * source toolbar's Tag. The tool field is set only by Build, so members that use it need Build to
 * have run.
 */
using System;
using System.Windows.Forms;

using Core.Service.Plugin;
using TD.SandBar;
using ToolBar = TD.SandBar.ToolBar;

namespace Core.Service.SandBarAdapter
{
	public class SandBarToolBarContainer : CoolToolBarContainer
	{
		private ToolBar tool=null;
		private SandBarAdapter adapter=null;
		public SandBarToolBarContainer(SandBarAdapter adapter)
		{
			this.adapter = adapter;
		}

		/// <summary>
		/// Matching compares source button text to the clicked item's tooltip, so with duplicate
		/// texts the first source button receives the click.
		/// </summary>
		private void tool_ButtonClick(object sender, TD.SandBar.ToolBarItemEventArgs e)
		{
			ToolBar tbar = sender as ToolBar;
			System.Windows.Forms.ToolBar cbar = tbar.Tag as System.Windows.Forms.ToolBar;

			System.Windows.Forms.ToolBarButton button=null;
			foreach(System.Windows.Forms.ToolBarButton item in cbar.Buttons)
				if(item.Text ==e.Item.ToolTipText)
				{
					button = item;
					break;
				}

			if(button==null)
				return;
			System.Windows.Forms.ToolBarButtonClickEventHandler handler=null;
			if(cbar.Tag!=null && cbar.Tag is System.Windows.Forms.ToolBarButtonClickEventHandler)
			{
				handler=cbar.Tag as System.Windows.Forms.ToolBarButtonClickEventHandler;
			}
			System.Windows.Forms.ToolBarButtonClickEventArgs args = new ToolBarButtonClickEventArgs(button);
			handler.DynamicInvoke( cbar,args );
		}		


		#region IToolBarUIContainer 成员
		protected override void OnEnableChanged(bool enable)
		{
			tool.Enabled = enable;
			base.OnEnableChanged (enable);
		}

		#region ToolBarUIContainer
		/*
		 cmd:菜单保存的入口，应为系统ToolBar类;
		 nInsertedIndex:菜单插入的位置;
		 */
		public override bool Build(object cmd, int nInsertedIndex, bool bShow)
		{
			this.Tag = cmd;

			System.Windows.Forms.ToolBar sysTool = cmd as System.Windows.Forms.ToolBar;
			if(sysTool==null)
				return false;
			tool=new ToolBar();
			tool.Name=sysTool.Name;
			tool.DockLine=1;
			tool.Tag=sysTool;
			int j=1;
			bool bGroup=false;
			foreach(System.Windows.Forms.ToolBarButton button in sysTool.Buttons)
			{
				ButtonItem butt=new ButtonItem();
				if(button.Style ==System.Windows.Forms.ToolBarButtonStyle.Separator)
					bGroup=true;
				else
				{
					if(bGroup)
					{
						butt.BeginGroup=true;
						bGroup=false;
					}

					butt.ToolTipText=button.Text;
					ConfigToolBarItem toolItem=null;

					if(Config!=null)
						foreach(ConfigToolBarItem item in Config.ToolBarItems)
					{
						// Config toolbar items are matched by j, the 1-based position that counts
						// only non-separator buttons.
						if(item.Index==j)
						{
							toolItem=item;
							break;
						}
					}
				
					// A configured icon takes priority; the original ImageList image is used when
					// there is none or its file is missing.
					if(toolItem!=null && toolItem.Icon!=null)
					{
							string imagePath = Config.Path + '\\'+toolItem.Icon;
							if(System.IO.File.Exists(imagePath))
								butt.Image =System.Drawing.Image.FromFile(imagePath);
					}
					//假如没有相应的图片则调用系统的图片;
					if(butt.Image==null && button.ImageIndex != -1)
						butt.Image = sysTool.ImageList.Images[button.ImageIndex];

					tool.Buttons.Add(butt);
					j++;					
				}
			}

			//8.4解决嵌入控件问题!!!!!!
			//从原父控件中移除当前的Toolbar.sysTool指向当前的ToolBar系统控件.添加到指定的控件中.
			sysTool.Parent.Controls.Remove(sysTool);
			// The click handler is attached, and the toolbar is added to the container chosen by
			// ToolBarDockStyle, only after the source toolbar has left its parent.
			tool.ButtonClick +=new ToolBar.ButtonClickEventHandler(tool_ButtonClick);
			adapter.ToolBarDock.Controls.Add(tool );
			return true;
		}

		#endregion

		public override bool CanShowText
		{
			get
			{
				return base.CanShowText;
			}
			// Text toggles between the stored tooltip and empty, and setting the current value
			// again does nothing.
			set
			{
				if(base.CanShowText ==value)
					return;
				base.CanShowText = value;
				if(value)
				{
					foreach(ButtonItem item in tool.Buttons)
					{
						item.Text = item.ToolTipText;						
					}
				}
				else
				{
					foreach(ButtonItem item in tool.Buttons)
					{
						item.Text = "";						
					}
				}
			}
		}
		public override bool Append(int nIndex, string sName, EventHandler handler)
		{
			return false;
		}

		public override bool Remove(int nIndex, string sName)
		{
			return false;
		}

		public override bool Remove(int nIndex, int count)
		{
			// Removes only the dock control at nIndex+1, cast to a SandBar ToolBar, whatever count
			// is. It is removed from the manager first, then from the dock's controls.
			ToolBar bar = (ToolBar)adapter.ToolBarDock.Controls[nIndex+1];
			bar.Closable=true;
			adapter.ToolBarDock.Manager.RemoveToolbar(bar);

			adapter.ToolBarDock.Controls.RemoveAt(nIndex+1);

			return true;
		}


		public override void Show(int startPos, int count, bool visible)
		{
		}

		public override void Show(object item, bool visible)
		{
		}


		public override void Enable(object item, bool enable)
		{
		}

		public override string GetText(object cmd)
		{
			//工具条生成时不加入Tooltip,所以需要重写
			return null;
		}

		public override void Modify(object cmd, int position, int count)
		{

		}
		#endregion
	}
}
