// Stand-in for the Janus Windows command bars (Janus.Windows.UI.CommandBars), built on WinForms:
// a command bar is a MenuStrip, a context menu a ContextMenuStrip. The manager's Commands hold the
// commands (text, image, sub-commands); bars, menus and sub-command lists hold entries that name a
// command by Key. The items are built when the manager's EndInit runs; a click on an item without
// sub-commands raises UICommandManager.CommandClick with the manager's command. Enabled, Visible and
// Checked of a command go straight to its items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.UI.CommandBars
{
    public enum CommandType { Command, CheckBoxCommand, Separator }
    public enum CommandStyle { Default, ImageAndText }
    public enum CommandBarType { ToolBar, MenuBar }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(UICommand command) { Command = command; }
        public UICommand Command { get; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class UICommand
    {
        private readonly List<ToolStripItem> m_Items = new List<ToolStripItem>();
        private InheritableBoolean m_Enabled, m_Visible, m_Checked;

        public UICommand(string key) { Key = key; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string ToolTipText { get; set; }
        public Image Image { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object Tag { get; set; }
        public CommandType CommandType { get; set; }
        public UICommandCollection Commands { get; } = new UICommandCollection();
        public InheritableBoolean Enabled { get { return m_Enabled; } set { if (m_Enabled != value) { m_Enabled = value; Sync(); } } }
        public InheritableBoolean Visible { get { return m_Visible; } set { if (m_Visible != value) { m_Visible = value; Sync(); } } }
        public InheritableBoolean Checked { get { return m_Checked; } set { if (m_Checked != value) { m_Checked = value; Sync(); } } }

        internal void AddItem(ToolStripItem item) { m_Items.Add(item); Sync(); }

        private void Sync()
        {
            foreach (ToolStripItem item in m_Items)
            {
                item.Enabled = m_Enabled != InheritableBoolean.False;
                item.Available = m_Visible != InheritableBoolean.False;
                ToolStripMenuItem mi = item as ToolStripMenuItem;
                if (mi != null) mi.Checked = m_Checked == InheritableBoolean.True;
                ToolStripButton b = item as ToolStripButton;
                if (b != null) b.Checked = m_Checked == InheritableBoolean.True;
            }
        }
    }

    public class UICommandCollection : IEnumerable<UICommand>
    {
        private readonly List<UICommand> m_List = new List<UICommand>();
        public int Count { get { return m_List.Count; } }
        public void AddRange(UICommand[] commands) { m_List.AddRange(commands); }
        internal UICommand Find(string key) { return m_List.Find(c => c.Key == key); }
        public IEnumerator<UICommand> GetEnumerator() { return m_List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public class UICommandBarCollection : List<UICommandBar>
    {
        public void AddRange(UICommandBar[] bars) { base.AddRange(bars); }
    }

    public class UIContextMenuCollection : List<UIContextMenu>
    {
        public void AddRange(UIContextMenu[] menus) { base.AddRange(menus); }
        public UIContextMenu this[string key] { get { return Find(m => m.Key == key); } }
    }

    public class UICommandManager : Component, ISupportInitialize
    {
        public UICommandManager(IContainer container) { container.Add(this); }
        public UICommandCollection Commands { get; } = new UICommandCollection();
        public UICommandBarCollection CommandBars { get; } = new UICommandBarCollection();
        public UIContextMenuCollection ContextMenus { get; } = new UIContextMenuCollection();
        public UIContextMenu EditContextMenu { get; } = new UIContextMenu();
        public ContainerControl ContainerControl { get; set; }
        public ImageList ImageList { get; set; }
        public Guid Id { get; set; }
        public bool AllowMerge { get; set; }
        public InheritableBoolean AllowClose { get; set; }
        public InheritableBoolean AllowCustomize { get; set; }
        public UIRebar TopRebar { get; set; }
        public UIRebar BottomRebar { get; set; }
        public UIRebar LeftRebar { get; set; }
        public UIRebar RightRebar { get; set; }
        public event CommandEventHandler CommandClick;

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (UICommandBar bar in CommandBars)
            {
                bool menu = bar.CommandBarType == CommandBarType.MenuBar;
                Build(bar.Items, bar.Commands, menu);
                Form form = ContainerControl as Form;
                if (menu && form != null) form.MainMenuStrip = bar;
            }
            foreach (UIContextMenu ctx in ContextMenus)
                Build(ctx.Items, ctx.Commands, true);
        }

        private void Build(ToolStripItemCollection target, UICommandCollection entries, bool menu)
        {
            foreach (UICommand entry in entries)
            {
                if (entry.CommandType == CommandType.Separator)
                {
                    target.Add(new ToolStripSeparator());
                    continue;
                }
                UICommand cmd = Commands.Find(entry.Key) ?? entry;
                ToolStripItem item = menu ? new ToolStripMenuItem()
                    : cmd.Commands.Count > 0 ? (ToolStripItem)new ToolStripDropDownButton() : new ToolStripButton();
                item.Text = cmd.Text;
                item.ToolTipText = cmd.ToolTipText;
                item.Image = cmd.Image;
                if (item.Image == null && ImageList != null && cmd.ImageIndex >= 0 && cmd.ImageIndex < ImageList.Images.Count)
                    item.Image = ImageList.Images[cmd.ImageIndex];
                if (cmd.Commands.Count > 0)
                    Build(((ToolStripDropDownItem)item).DropDownItems, cmd.Commands, true);
                else
                    item.Click += delegate { if (CommandClick != null) CommandClick(this, new CommandEventArgs(cmd)); };
                target.Add(item);
                cmd.AddItem(item);
            }
        }
    }

    /// <summary>A menu bar or tool bar; its items are made by the command manager.</summary>
    public class UICommandBar : MenuStrip, ISupportInitialize
    {
        public UICommandManager CommandManager { get; set; }
        public UICommandCollection Commands { get; } = new UICommandCollection();
        public CommandBarType CommandBarType { get; set; }
        public CommandStyle CommandsStyle { get; set; }
        public string Key { get; set; }
        public int RowIndex { get; set; }
        public Point FloatingLocation { get; set; }
        public Size FloatingSize { get; set; }
        public InheritableBoolean AllowClose { get; set; }
        public InheritableBoolean AllowCustomize { get; set; }
        public new InheritableBoolean AllowMerge { get; set; }
        public InheritableBoolean LockCommandBar { get; set; }
        public InheritableBoolean ShowAddRemoveButton { get; set; }
        public InheritableBoolean ShowCustomizeButton { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The strip along one side of the form that holds command bars.</summary>
    public class UIRebar : Panel, ISupportInitialize
    {
        public UIRebar() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public UICommandManager CommandManager { get; set; }
        public UICommandBarCollection CommandBars { get; } = new UICommandBarCollection();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A ContextMenuStrip (attach it as a control's ContextMenuStrip); items are made by the manager.</summary>
    public class UIContextMenu : ContextMenuStrip, ISupportInitialize
    {
        public UICommandManager CommandManager { get; set; }
        public UICommandCollection Commands { get; } = new UICommandCollection();
        public string Key { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
