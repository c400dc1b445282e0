using System;
using System.Collections;

namespace Core.Service.Plugin
{
	/// <summary>
	/// The command set of one plug-in: its actions, and which menu items and toolbar buttons
	/// run them.
	/// </summary>
	public class Config
	{
		private string m_name;
		private string m_path;
		private string m_icon;
		private string m_shortCut;
		private ArrayList m_actions = new ArrayList();
		private ArrayList m_menuItems = new ArrayList();
		private ArrayList m_toolBarItems = new ArrayList();

		public string Name
		{
			get { return this.m_name; }
			set { this.m_name = value; }
		}

		/// <summary>
		/// The folder that Icon and the toolbar items' icons are looked up in.
		/// </summary>
		public string Path
		{
			get { return this.m_path; }
			set { this.m_path = value; }
		}

		public string Icon
		{
			get { return this.m_icon; }
			set { this.m_icon = value; }
		}

		/// <summary>
		/// The name of a System.Windows.Forms.Shortcut value.
		/// </summary>
		public string ShortCut
		{
			get { return this.m_shortCut; }
			set { this.m_shortCut = value; }
		}

		/// <summary>
		/// Holds Action objects; ConfigMenuItem.ActionIndex indexes them.
		/// </summary>
		public ArrayList Actions
		{
			get { return this.m_actions; }
		}

		/// <summary>
		/// Holds ConfigMenuItem objects.
		/// </summary>
		public ArrayList MenuItems
		{
			get { return this.m_menuItems; }
		}

		/// <summary>
		/// Holds ConfigToolBarItem objects.
		/// </summary>
		public ArrayList ToolBarItems
		{
			get { return this.m_toolBarItems; }
		}
	}

	/// <summary>
	/// Names the action of the menu item at a dotted 1-based path, e.g. "1.2".
	/// </summary>
	public class ConfigMenuItem
	{
		private string m_index;
		private int m_actionIndex;

		public string Index
		{
			get { return this.m_index; }
			set { this.m_index = value; }
		}

		public int ActionIndex
		{
			get { return this.m_actionIndex; }
			set { this.m_actionIndex = value; }
		}
	}

	/// <summary>
	/// The icon file of the toolbar button at a 1-based position, separators not counted.
	/// </summary>
	public class ConfigToolBarItem
	{
		private int m_index;
		private string m_icon;

		public int Index
		{
			get { return this.m_index; }
			set { this.m_index = value; }
		}

		public string Icon
		{
			get { return this.m_icon; }
			set { this.m_icon = value; }
		}
	}

	public class Action
	{
		private string m_name;

		public string Name
		{
			get { return this.m_name; }
			set { this.m_name = value; }
		}
	}
}
