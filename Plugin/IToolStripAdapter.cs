using System;
using System.Windows.Forms;

namespace Core.Service.Plugin
{
	/// <summary>
	/// Asks the host whether the action named "ConfigName/ActionName" is enabled and visible.
	/// </summary>
	public delegate void StatusEventHandler(string actionName, StatusEventArgs e);

	/// <summary>
	/// Returns the image file of a menu item, or "" for none.
	/// </summary>
	public delegate object ImageCallBackHandler(object parentMenuItem, object menuItem, string parentPath, string position, Config config);

	public class StatusEventArgs : EventArgs
	{
		private bool m_enabled = true;
		private bool m_visible = true;

		public bool Enabled
		{
			get { return this.m_enabled; }
			set { this.m_enabled = value; }
		}

		public bool Visible
		{
			get { return this.m_visible; }
			set { this.m_visible = value; }
		}
	}

	/// <summary>
	/// Shows the host's menus and toolbars through another toolkit.
	/// </summary>
	public interface IToolStripAdapter
	{
		event StatusEventHandler StatusChanging;

		void Initialize(Form mainWnd);

		ICmdUIContainer BuildContainer(object source, int nInsertedIndex, bool bShow, Config config, IActionBar actionBar);
	}

	/// <summary>
	/// The host's side of a command set.
	/// </summary>
	public interface IActionBar
	{
		ImageCallBackHandler ImageCallBack
		{
			get;
		}
	}
}
