// Stand-in for the TD.SandBar library, which no package serves: only the members that the
// adapter calls, handing the work on to the Windows Forms ToolStrip classes.
using System;
using System.Collections;
using System.Windows.Forms;

namespace TD.SandBar
{
	/// <summary>
	/// Holds the four dock containers of a form.
	/// </summary>
	public class SandBarManager
	{
		private ToolBarContainer m_topContainer;
		private ToolBarContainer m_bottomContainer;
		private ToolBarContainer m_leftContainer;
		private ToolBarContainer m_rightContainer;
		private Form m_ownerForm;

		public ToolBarContainer TopContainer
		{
			get { return this.m_topContainer; }
			set { this.m_topContainer = value; }
		}

		public ToolBarContainer BottomContainer
		{
			get { return this.m_bottomContainer; }
			set { this.m_bottomContainer = value; }
		}

		public ToolBarContainer LeftContainer
		{
			get { return this.m_leftContainer; }
			set { this.m_leftContainer = value; }
		}

		public ToolBarContainer RightContainer
		{
			get { return this.m_rightContainer; }
			set { this.m_rightContainer = value; }
		}

		public Form OwnerForm
		{
			get { return this.m_ownerForm; }
			set { this.m_ownerForm = value; }
		}

		/// <summary>
		/// The menu bar that sits in one of the containers, or null.
		/// </summary>
		public MenuBar MenuBar
		{
			get
			{
				foreach(ToolBarContainer container in new ToolBarContainer[] { this.m_topContainer, this.m_bottomContainer, this.m_leftContainer, this.m_rightContainer })
				{
					foreach(Control bar in container.Controls)
					{
						if(bar is MenuBar)
							return (MenuBar)bar;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Closes (hides) a closable toolbar; the caller takes it out of its container.
		/// </summary>
		public void RemoveToolbar(ToolBar toolBar)
		{
			if(toolBar.Closable)
				toolBar.Visible = false;
		}
	}

	/// <summary>
	/// Lays out the bars it holds one after another along the edge of the form it is docked to.
	/// </summary>
	public class ToolBarContainer : Panel
	{
		private SandBarManager m_manager;

		public SandBarManager Manager
		{
			get { return this.m_manager; }
			set { this.m_manager = value; }
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			bool horizontal = this.Dock!=DockStyle.Left && this.Dock!=DockStyle.Right;
			int offset = 0;
			foreach(ToolStrip bar in this.Controls)
			{
				bar.LayoutStyle = horizontal ? ToolStripLayoutStyle.HorizontalStackWithOverflow : ToolStripLayoutStyle.VerticalStackWithOverflow;
				if(horizontal)
				{
					bar.SetBounds(0, offset, this.Width, bar.PreferredSize.Height);
					offset += bar.Height;
				}
				else
				{
					bar.SetBounds(offset, 0, bar.PreferredSize.Width, this.Height);
					offset += bar.Width;
				}
			}
			if(horizontal)
				this.Height = offset;
			else
				this.Width = offset;
		}
	}

	/// <summary>
	/// The items of a bar or a menu, separators left out; an item that begins a group is put
	/// after a separator.
	/// </summary>
	public class ItemCollection : IEnumerable
	{
		private ToolStripItemCollection m_items;

		internal ItemCollection(ToolStripItemCollection items)
		{
			this.m_items = items;
		}

		private ArrayList Items
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach(ToolStripItem item in this.m_items)
				{
					if(!(item is ToolStripSeparator))
						list.Add(item);
				}
				return list;
			}
		}

		public int Count
		{
			get { return this.Items.Count; }
		}

		public ToolStripItem this[int index]
		{
			get { return (ToolStripItem)this.Items[index]; }
		}

		public void Add(MenuItemBase item)
		{
			Add(item, item.BeginGroup);
		}

		public void Add(ButtonItem item)
		{
			Add(item, item.BeginGroup);
		}

		private void Add(ToolStripItem item, bool beginGroup)
		{
			if(beginGroup && this.m_items.Count>0)
				this.m_items.Add(new ToolStripSeparator());
			this.m_items.Add(item);
		}

		public void Insert(int index, MenuItemBase item)
		{
			this.m_items.Insert(index, item);
		}

		public void Remove(ToolStripItem item)
		{
			this.m_items.Remove(item);
		}

		public void RemoveAt(int index)
		{
			Remove(this[index]);
		}

		public void Clear()
		{
			this.m_items.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return this.Items.GetEnumerator();
		}
	}

	public class MenuBar : MenuStrip
	{
		private ItemCollection m_buttons;

		public MenuBar()
		{
			this.Dock = DockStyle.None;
			this.m_buttons = new ItemCollection(this.Items);
		}

		public ItemCollection Buttons
		{
			get { return this.m_buttons; }
		}
	}

	/// <summary>
	/// A menu item; Visible reads back what was last set, shown or not.
	/// </summary>
	public class MenuItemBase : ToolStripMenuItem
	{
		private ItemCollection m_menuItems;
		private bool m_beginGroup;

		public MenuItemBase(string text) : base(text)
		{
			this.m_menuItems = new ItemCollection(this.DropDownItems);
		}

		/// <summary>
		/// Raised when the item is clicked.
		/// </summary>
		public event EventHandler Activate
		{
			add { this.Click += value; }
			remove { this.Click -= value; }
		}

		public ItemCollection MenuItems
		{
			get { return this.m_menuItems; }
		}

		public bool BeginGroup
		{
			get { return this.m_beginGroup; }
			set { this.m_beginGroup = value; }
		}

		public Shortcut Shortcut
		{
			get { return (Shortcut)this.ShortcutKeys; }
			set { this.ShortcutKeys = (Keys)value; }
		}

		public new bool Visible
		{
			get { return this.Available; }
			set { this.Available = value; }
		}
	}

	public class MenuBarItem : MenuItemBase
	{
		public MenuBarItem(string text) : base(text)
		{
		}
	}

	public class MenuButtonItem : MenuItemBase
	{
		public MenuButtonItem(string text, EventHandler handler) : base(text)
		{
			this.Activate += handler;
		}
	}

	public class ToolBar : ToolStrip
	{
		public delegate void ButtonClickEventHandler(object sender, ToolBarItemEventArgs e);

		/// <summary>
		/// Raised with the toolbar as sender when one of its buttons is clicked.
		/// </summary>
		public event ButtonClickEventHandler ButtonClick;

		private ItemCollection m_buttons;
		private int m_dockLine;
		private bool m_closable;

		public ToolBar()
		{
			this.Dock = DockStyle.None;
			this.m_buttons = new ItemCollection(this.Items);
		}

		public ItemCollection Buttons
		{
			get { return this.m_buttons; }
		}

		public int DockLine
		{
			get { return this.m_dockLine; }
			set { this.m_dockLine = value; }
		}

		public bool Closable
		{
			get { return this.m_closable; }
			set { this.m_closable = value; }
		}

		internal void OnButtonClick(ButtonItem item)
		{
			if(ButtonClick!=null)
				ButtonClick(this, new ToolBarItemEventArgs(item));
		}
	}

	public class ToolBarItemEventArgs : EventArgs
	{
		private ButtonItem m_item;

		public ToolBarItemEventArgs(ButtonItem item)
		{
			this.m_item = item;
		}

		public ButtonItem Item
		{
			get { return this.m_item; }
		}
	}

	public class ButtonItem : ToolStripButton
	{
		private bool m_beginGroup;

		public bool BeginGroup
		{
			get { return this.m_beginGroup; }
			set { this.m_beginGroup = value; }
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if(this.Owner is ToolBar)
				((ToolBar)this.Owner).OnButtonClick(this);
		}
	}
}
