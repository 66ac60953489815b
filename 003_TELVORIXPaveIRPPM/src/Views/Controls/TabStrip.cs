using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    /// <summary>
    /// Tool strip whose <see cref="TabStripButton"/>s act as tabs: a click selects the clicked tab
    /// and unselects the others. Docked left or right it stacks the tabs vertically.
    /// </summary>
    public class TabStrip : ToolStrip
    {
        private ToolStripRenderMode renderStyle = ToolStripRenderMode.ManagerRenderMode;
        private TabStripButton selectedTab;

        public TabStrip()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            RenderStyle = ToolStripRenderMode.Custom;
        }

        /// <summary>
        /// Custom draws the tabs with this strip's own renderer; the other modes use the normal tool
        /// strip look.
        /// </summary>
        [DefaultValue(ToolStripRenderMode.Custom)]
        public ToolStripRenderMode RenderStyle
        {
            get { return renderStyle; }
            set
            {
                renderStyle = value;
                if (value == ToolStripRenderMode.Custom)
                    Renderer = new TabStripRenderer(this);
                else
                    RenderMode = value;
            }
        }

        /// <summary>
        /// Draws the tabs facing the other way (towards the left or top edge).
        /// </summary>
        [DefaultValue(false)]
        public bool FlipButtons { get; set; }

        /// <summary>
        /// Draws the tabs with the system's tab look where visual styles are available.
        /// </summary>
        [DefaultValue(false)]
        public bool UseVisualStyles { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TabStripButton SelectedTab
        {
            get { return selectedTab; }
            set
            {
                selectedTab = value;
                foreach (var tab in Items.OfType<TabStripButton>())
                    tab.IsSelected = tab == value;
                Invalidate();
            }
        }

        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem is TabStripButton tab)
                SelectedTab = tab;
            base.OnItemClicked(e);
        }

        protected override void OnDockChanged(System.EventArgs e)
        {
            base.OnDockChanged(e);
            LayoutStyle = Dock == DockStyle.Left || Dock == DockStyle.Right ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
        }

        private class TabStripRenderer : ToolStripProfessionalRenderer
        {
            private readonly TabStrip strip;

            public TabStripRenderer(TabStrip strip)
            {
                this.strip = strip;
                RoundedEdges = false;
            }

            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
            }

            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
            }

            /// <summary>
            /// The selected tab is drawn in window colour and open towards the page beside the strip.
            /// </summary>
            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                var tab = e.Item as TabStripButton;
                if (tab == null)
                {
                    base.OnRenderButtonBackground(e);
                    return;
                }
                var bounds = new Rectangle(Point.Empty, e.Item.Size);
                if (strip.UseVisualStyles && TabRenderer.IsSupported)
                {
                    TabRenderer.DrawTabItem(e.Graphics, bounds, tab.IsSelected ? TabItemState.Selected : (tab.Selected ? TabItemState.Hot : TabItemState.Normal));
                    return;
                }
                if (!tab.IsSelected && !tab.Selected)
                    return;
                e.Graphics.FillRectangle(tab.IsSelected ? SystemBrushes.Window : SystemBrushes.ControlLight, bounds);
                bool vertical = strip.LayoutStyle == ToolStripLayoutStyle.VerticalStackWithOverflow;
                // The edge towards the page stays open, the other three are outlined.
                var outline = vertical
                    ? (strip.FlipButtons
                        ? new[] { new Point(bounds.Right - 1, bounds.Top), new Point(bounds.Left, bounds.Top), new Point(bounds.Left, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1) }
                        : new[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Right - 1, bounds.Top), new Point(bounds.Right - 1, bounds.Bottom - 1), new Point(bounds.Left, bounds.Bottom - 1) })
                    : (strip.FlipButtons
                        ? new[] { new Point(bounds.Left, bounds.Top), new Point(bounds.Left, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Top) }
                        : new[] { new Point(bounds.Left, bounds.Bottom - 1), new Point(bounds.Left, bounds.Top), new Point(bounds.Right - 1, bounds.Top), new Point(bounds.Right - 1, bounds.Bottom - 1) });
                e.Graphics.DrawLines(SystemPens.ControlDark, outline);
            }

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                if (e.Item is TabStripButton tab)
                {
                    e.TextColor = tab.IsSelected ? tab.SelectedTextColor : (tab.Selected ? tab.HotTextColor : e.TextColor);
                    if (tab.IsSelected && tab.SelectedFont != null)
                        e.TextFont = tab.SelectedFont;
                }
                base.OnRenderItemText(e);
            }
        }
    }
}
