using System;
using System.Windows.Forms;

namespace Core.Service.Plugin
{
	/// <summary>
	/// One command set shown by an adapter: a menu or a toolbar.
	/// </summary>
	public interface ICmdUIContainer
	{
		Config Config
		{
			get;
			set;
		}

		IActionBar Parent
		{
			get;
			set;
		}

		bool Enabled
		{
			get;
			set;
		}

		bool Build(object cmd, int nInsertedIndex, bool bShow);
		bool Append(int nIndex, string sName, EventHandler handler);
		bool Remove(int nIndex, string sName);
		bool Remove(int nIndex, int count);
		void Show(int startPos, int count, bool visible);
		void Show(object item, bool visible);
		void Enable(object item, bool enable);
		string GetText(object cmd);
		void Modify(object cmd, int position, int count);
	}

	/// <summary>
	/// What the menu and toolbar containers share: their source, config, host and state.
	/// </summary>
	public abstract class CmdUIContainer : ICmdUIContainer
	{
		private object m_tag;
		private Config m_config;
		private IActionBar m_parent;
		private bool m_enabled = true;
		private bool m_visible = true;

		/// <summary>
		/// Raised when an item of the container is clicked, with the source item as sender.
		/// </summary>
		public event EventHandler Click;

		public object Tag
		{
			get { return this.m_tag; }
			set { this.m_tag = value; }
		}

		public Config Config
		{
			get { return this.m_config; }
			set { this.m_config = value; }
		}

		public IActionBar Parent
		{
			get { return this.m_parent; }
			set { this.m_parent = value; }
		}

		public bool Enabled
		{
			get { return this.m_enabled; }
			set
			{
				this.m_enabled = value;
				OnEnableChanged(value);
			}
		}

		public bool Visible
		{
			get { return this.m_visible; }
			set
			{
				this.m_visible = value;
				OnVisibilityChanged(value);
			}
		}

		protected virtual void OnEnableChanged(bool enable)
		{
		}

		protected virtual void OnVisibilityChanged(bool visible)
		{
		}

		protected void OnClick(object sender, EventArgs e)
		{
			if(Click!=null)
				Click(sender, e);
		}

		public abstract bool Build(object cmd, int nInsertedIndex, bool bShow);
		public abstract bool Append(int nIndex, string sName, EventHandler handler);
		public abstract bool Remove(int nIndex, string sName);
		public abstract bool Remove(int nIndex, int count);
		public abstract void Show(int startPos, int count, bool visible);
		public abstract void Show(object item, bool visible);
		public abstract void Enable(object item, bool enable);
		public abstract string GetText(object cmd);
		public abstract void Modify(object cmd, int position, int count);
	}

	public abstract class MenuContainer : CmdUIContainer
	{
		public abstract void CheckMenu(MenuItem item, bool check);
	}

	public abstract class CoolToolBarContainer : CmdUIContainer
	{
		private bool m_canShowText;

		/// <summary>
		/// Whether the toolbar buttons show their texts.
		/// </summary>
		public virtual bool CanShowText
		{
			get { return this.m_canShowText; }
			set { this.m_canShowText = value; }
		}
	}
}
