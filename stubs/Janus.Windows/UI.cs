// Stand-in for the Janus Windows controls (Janus.Windows.Common, .UI, .UI.Dock, .UI.StatusBar, .UI.Tab),
// built on WinForms: the style manager does nothing visible, dock panels are Panels docked in the form
// with a caption label, the status bar is a StatusStrip, tabs are a TabControl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    public enum VisualStyle { Standard, Office2007 }

    public class JanusColorScheme
    {
        public Color HighlightTextColor { get; set; }
        public string Name { get; set; }
        public Color Office2007CustomColor { get; set; }
        public VisualStyle VisualStyle { get; set; }
    }

    public class JanusColorSchemeCollection : List<JanusColorScheme> { }

    /// <summary>Keeps the colour schemes; styling is left to WinForms.</summary>
    public class VisualStyleManager : Component
    {
        public VisualStyleManager(IContainer container) { container.Add(this); }
        public JanusColorSchemeCollection ColorSchemes { get; } = new JanusColorSchemeCollection();
        public string DefaultColorScheme { get; set; }
        /// <summary>
        /// AddControl does nothing here, so the control never takes on the colour scheme; the Janus
        /// manager applies its visual style to the controls added to it (and to their children when
        /// asked).
        /// </summary>
        public void AddControl(Control control, bool includeChildren) { }
    }
}

namespace Janus.Windows.UI
{
    public enum InheritableBoolean { Default, True, False }
    public enum BorderStyle { Default, None }
    public enum Appearance { Normal, FlatBorderless }
}

namespace Janus.Windows.UI.Dock
{
    using Janus.Windows.UI;

    public enum PanelDockStyle { Left, Right, Top, Bottom, Fill }
    public enum CaptionDoubleClickAction { Default, None }
    public enum PanelInnerAreaStyle { Default, TabWithoutTextAndImage }
    public enum PanelVisualStyle { Default, Standard }

    /// <summary>Docks its panels in the container control as the panel infos say.</summary>
    public class UIPanelManager : Component, ISupportInitialize
    {
        public UIPanelManager(IContainer container) { container.Add(this); }
        public ContainerControl ContainerControl { get; set; }
        public UIPanelCollection Panels { get; } = new UIPanelCollection();
        public void BeginPanelInfo() { }
        public void EndPanelInfo() { }
        public void AddDockPanelInfo(Guid id, PanelDockStyle dock, Size size, bool visible)
        {
            UIPanel p = Panels.Find(x => x.Id == id);
            if (p == null) return;
            p.Size = size;
            p.Dock = (DockStyle)Enum.Parse(typeof(DockStyle), dock.ToString());
            p.Visible = visible;
        }
        /// <summary>
        /// Floating panel info is ignored here: the panel stays docked where it was, where Janus
        /// would float it at the given location and size.
        /// </summary>
        public void AddFloatingPanelInfo(Guid id, Point location, Size size, bool visible) { }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UIPanelCollection : List<UIPanel> { }

    /// <summary>A panel with a caption line above its inner container.</summary>
    public class UIPanel : Panel, ISupportInitialize
    {
        private readonly Label m_Caption = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText };
        private InheritableBoolean m_CaptionVisible;
        private UIPanelInnerContainer m_Inner;

        public UIPanel() { Controls.Add(m_Caption); }
        public Guid Id { get; set; }
        public Point FloatingLocation { get; set; }
        public InheritableBoolean AllowPanelDrag { get; set; }
        public InheritableBoolean AllowPanelDrop { get; set; }
        public InheritableBoolean AutoHideButtonVisible { get; set; }
        public InheritableBoolean BorderPanel { get; set; }
        public InheritableBoolean CloseButtonVisible { get; set; }
        public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }
        public PanelInnerAreaStyle InnerAreaStyle { get; set; }
        public InheritableBoolean CaptionVisible
        {
            get { return m_CaptionVisible; }
            set { m_CaptionVisible = value; m_Caption.Visible = value != InheritableBoolean.False; }
        }
        public UIPanelInnerContainer InnerContainer
        {
            get { return m_Inner; }
            set
            {
                if (m_Inner != null) Controls.Remove(m_Inner);
                m_Inner = value;
                if (value == null) return;
                value.Dock = DockStyle.Fill;
                Controls.Add(value);
                value.BringToFront();
            }
        }
        protected override void OnTextChanged(EventArgs e) { m_Caption.Text = Text; base.OnTextChanged(e); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UIPanelInnerContainer : Panel { }
}

namespace Janus.Windows.UI.StatusBar
{
    public enum StatusBarPanelType { Text, ProgressBar }

    /// <summary>A StatusStrip whose items are made from the panels by key.</summary>
    public class UIStatusBar : StatusStrip
    {
        public UIStatusBar() { Panels = new UIStatusBarPanelCollection(this); }
        public UIStatusBarPanelCollection Panels { get; }
        public Color PanelsBorderColor { get; set; }
    }

    public class UIStatusBarPanelCollection : IEnumerable<UIStatusBarPanel>
    {
        private readonly List<UIStatusBarPanel> m_List = new List<UIStatusBarPanel>();
        private readonly UIStatusBar m_Bar;
        internal UIStatusBarPanelCollection(UIStatusBar bar) { m_Bar = bar; }
        public void AddRange(UIStatusBarPanel[] panels)
        {
            foreach (UIStatusBarPanel p in panels)
            {
                m_List.Add(p);
                m_Bar.Items.Add(p.CreateItem());
            }
        }
        public UIStatusBarPanel this[string key] { get { return m_List.Find(p => p.Key == key); } }
        public IEnumerator<UIStatusBarPanel> GetEnumerator() { return m_List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_List.GetEnumerator(); }
    }

    /// <summary>A text label or a progress bar (0-100) in the status bar.</summary>
    public class UIStatusBarPanel
    {
        private ToolStripItem m_Item;
        private string m_Text;
        private int m_Value;
        private bool m_Visible = true;

        public string Key { get; set; }
        public StatusBarPanelType PanelType { get; set; }
        public StatusBarPanelAutoSize AutoSize { get; set; }
        public Color BorderColor { get; set; }
        public int Width { get; set; } = 100;
        public string Text { get { return m_Text; } set { m_Text = value; Sync(); } }
        public int ProgressBarValue { get { return m_Value; } set { m_Value = value; Sync(); } }
        public bool Visible { get { return m_Visible; } set { m_Visible = value; Sync(); } }

        internal ToolStripItem CreateItem()
        {
            if (PanelType == StatusBarPanelType.ProgressBar)
                m_Item = new ToolStripProgressBar { AutoSize = false, Width = Width, Maximum = 100 };
            else
                m_Item = new ToolStripStatusLabel { Spring = AutoSize == StatusBarPanelAutoSize.Spring, AutoSize = AutoSize != StatusBarPanelAutoSize.None, Width = Width, TextAlign = ContentAlignment.MiddleLeft };
            Sync();
            return m_Item;
        }

        private void Sync()
        {
            if (m_Item == null) return;
            ToolStripProgressBar bar = m_Item as ToolStripProgressBar;
            if (bar != null) bar.Value = Math.Max(0, Math.Min(100, m_Value));
            else m_Item.Text = m_Text;
            m_Item.Available = m_Visible;
        }
    }
}

namespace Janus.Windows.UI.Tab
{
    public enum TabVisualStyle { Default, Office2003, Office2007 }
    public enum TabStripAlignment { Top, Right }

    /// <summary>A TabControl of UITabPages.</summary>
    public class UITab : TabControl, ISupportInitialize
    {
        private bool m_ShowTabs = true;
        private TabStripAlignment m_Alignment;

        public UITab() { TabPages = new UITabPageCollection(this); }
        public new UITabPageCollection TabPages { get; }
        public TabVisualStyle VisualStyle { get; set; }
        public TabStripAlignment TabStripAlignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; Alignment = value == TabStripAlignment.Right ? TabAlignment.Right : TabAlignment.Top; Multiline = value == TabStripAlignment.Right; }
        }
        /// <summary>False hides the tab headers (the pages stay).</summary>
        public bool ShowTabs
        {
            get { return m_ShowTabs; }
            set
            {
                m_ShowTabs = value;
                Appearance = value ? TabAppearance.Normal : TabAppearance.FlatButtons;
                SizeMode = value ? TabSizeMode.Normal : TabSizeMode.Fixed;
                ItemSize = value ? new Size(0, 18) : new Size(0, 1);
            }
        }
        internal TabControl.TabPageCollection BasePages { get { return base.TabPages; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UITabPageCollection : IEnumerable<UITabPage>
    {
        private readonly UITab m_Tab;
        internal UITabPageCollection(UITab tab) { m_Tab = tab; }
        public int Count { get { return m_Tab.BasePages.Count; } }
        public UITabPage this[int index] { get { return (UITabPage)m_Tab.BasePages[index]; } }
        public void Add(UITabPage page) { m_Tab.BasePages.Add(page); }
        public void AddRange(UITabPage[] pages) { m_Tab.BasePages.AddRange(pages); }
        public IEnumerator<UITabPage> GetEnumerator() { foreach (TabPage p in m_Tab.BasePages) yield return (UITabPage)p; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A TabPage; TabVisible = false takes it out of its tab control until set true again.</summary>
    public class UITabPage : TabPage
    {
        private TabControl m_Owner;
        private int m_Index;

        public UITabPage() { }
        public UITabPage(string text) : base(text) { }
        public bool Selected
        {
            get { TabControl tc = Parent as TabControl; return tc != null && tc.SelectedTab == this; }
            set { TabControl tc = Parent as TabControl; if (value && tc != null) tc.SelectedTab = this; }
        }
        public bool TabVisible
        {
            get { return m_Owner == null; }
            set
            {
                TabControl tc = Parent as TabControl;
                if (!value && tc != null)
                {
                    m_Owner = tc;
                    m_Index = tc.TabPages.IndexOf(this);
                    tc.TabPages.Remove(this);
                }
                else if (value && m_Owner != null)
                {
                    m_Owner.TabPages.Insert(Math.Min(m_Index, m_Owner.TabPages.Count), this);
                    m_Owner = null;
                }
            }
        }
    }
}
