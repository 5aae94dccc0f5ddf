// Stands in for the DockPanelSuite theme packages (DockPanelSuite.ThemeVS20xx), which are not served:
// DockPanelSuite 3.1.1 itself has no public theme and refuses to show a DockContent without one.
// A plain theme on the library's public bases: captions, tab strips and auto-hide tabs drawn as text
// in system colours, splitters, and simple drag indicators.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            var f = new Factory();
            Extender.AutoHideStripFactory = f;
            Extender.AutoHideWindowFactory = f;
            Extender.DockPaneCaptionFactory = f;
            Extender.DockPaneStripFactory = f;
            Extender.DockPaneSplitterControlFactory = f;
            Extender.WindowSplitterControlFactory = f;
            Extender.DockWindowFactory = f;
            Extender.DockIndicatorFactory = f;
            Extender.DockOutlineFactory = f;
            Extender.PaneIndicatorFactory = f;
            Extender.PanelIndicatorFactory = f;
        }

        static string TextOf(IDockContent c) => c.DockHandler.TabText;

        static int TextWidth(string s, Font font) => TextRenderer.MeasureText(s ?? "", font).Width + 12;

        /// <summary>Draws one tab: a box with its text, filled when it is the selected one.</summary>
        static void DrawTab(Graphics g, Rectangle r, string text, Font font, bool selected, bool vertical)
        {
            using (var back = new SolidBrush(selected ? SystemColors.Window : SystemColors.ControlLight))
                g.FillRectangle(back, r);
            g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                if (vertical) format.FormatFlags = StringFormatFlags.DirectionVertical;
                g.DrawString(text, font, SystemBrushes.ControlText, r, format);
            }
        }

        class Factory : DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory,
            DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IWindowSplitterControlFactory,
            DockPanelExtender.IDockWindowFactory, DockPanelExtender.IDockIndicatorFactory,
            DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IPaneIndicatorFactory,
            DockPanelExtender.IPanelIndicatorFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new AutoHideStrip(panel);
            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) => new AutoHideWindow(panel);
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new Caption(pane);
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new PaneStrip(pane);
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) => new DockPane.SplitterControlBase(pane);
            public SplitterBase CreateSplitterControl(ISplitterHost host) => new WindowSplitter(host);
            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) => new PlainDockWindow(dockPanel, dockState);
            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler handler) => new DockPanel.DockDragHandler.DockIndicator(handler);
            public DockOutlineBase CreateDockOutline() => new Outline();
            /// <summary>
            /// The theme argument is ignored here and in CreatePanelIndicator below, and the
            /// indicators draw in system colours; the ThemeVS20xx packages draw their indicators
            /// from the theme's images and colours.
            /// </summary>
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) => new PaneIndicator();
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) => new PanelIndicator(style);
        }

        class PlainDockWindow : DockWindow
        {
            public PlainDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState) { }
        }

        /// <summary>The pane's title bar: its caption text, highlighted while the pane is active.</summary>
        class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() => Font.Height + 6;

            /// <summary>
            /// Only the caption text is drawn, so this caption gives no click to close or pin the
            /// pane; the ThemeVS20xx captions also carry close, auto-hide and options buttons.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                bool active = DockPane.IsActivated;
                e.Graphics.FillRectangle(active ? SystemBrushes.ActiveCaption : SystemBrushes.ControlDark, ClientRectangle);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, new Rectangle(4, 0, Width - 4, Height),
                    active ? SystemColors.ActiveCaptionText : SystemColors.ControlLightLight,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>The pane's tabs, one per content, left to right; hidden for a tool window with one content.</summary>
        class PaneStrip : DockPaneStripBase
        {
            public PaneStrip(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() =>
                Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count <= 1 ? 0 : Font.Height + 8;

            /// <summary>
            /// Left empty: tabs are laid out from x = 0 with no scrolling, so a tab past the
            /// strip's right edge is drawn off it and HitTest never finds it. The ThemeVS20xx
            /// strips bring such a tab into view or list it in an overflow menu.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                for (int i = 0; i < Tabs.Count; i++)
                {
                    int w = TextWidth(TextOf(Tabs[i].Content), Font);
                    if (Tabs[i] == tab) return new Rectangle(x, 0, w, Height);
                    x += w;
                }
                return Rectangle.Empty;
            }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point)) return i;
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            /// <summary>
            /// Tabs are drawn as a box with text only, with no close button, unlike the document
            /// tabs of the ThemeVS20xx packages.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
                for (int i = 0; i < Tabs.Count; i++)
                    DrawTab(e.Graphics, GetTabBounds(Tabs[i]), TextOf(Tabs[i].Content), Font,
                        Tabs[i].Content == DockPane.ActiveContent, false);
            }
        }

        /// <summary>The strips along the panel's edges with a tab per auto-hidden content; a click slides it out.</summary>
        class AutoHideStrip : AutoHideStripBase
        {
            static readonly DockState[] Sides = { DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide };

            public AutoHideStrip(DockPanel panel) : base(panel) { }

            protected override int MeasureHeight() => Font.Height + 8;

            /// <summary>The strip spans the whole panel and Mono does not clip a window to its Region: it stays
            /// beneath the panel's other controls, which are laid out clear of the strips.</summary>
            protected override void OnLayout(LayoutEventArgs levent)
            {
                base.OnLayout(levent);
                if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1) SendToBack();
            }

            /// <summary>Every tab with its bounds: along the strip, a gap between panes.</summary>
            IEnumerable<(Tab tab, Rectangle bounds, bool vertical)> Layout()
            {
                foreach (var side in Sides)
                {
                    var strip = GetTabStripRectangle(side);
                    bool vertical = side == DockState.DockLeftAutoHide || side == DockState.DockRightAutoHide;
                    int at = vertical ? strip.Y : strip.X;
                    foreach (Pane pane in GetPanes(side))
                    {
                        for (int i = 0; i < pane.AutoHideTabs.Count; i++)
                        {
                            var tab = pane.AutoHideTabs[i];
                            int len = TextWidth(TextOf(tab.Content), Font);
                            yield return (tab, vertical ? new Rectangle(strip.X, at, strip.Width, len) : new Rectangle(at, strip.Y, len, strip.Height), vertical);
                            at += len;
                        }
                        at += 8;
                    }
                }
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                foreach (var t in Layout())
                    if (t.tab == tab) return t.bounds;
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                foreach (var t in Layout())
                    if (t.bounds.Contains(point)) return t.tab.Content;
                return null;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
                foreach (var t in Layout())
                    DrawTab(e.Graphics, t.bounds, TextOf(t.tab.Content), Font, t.tab.Content == DockPanel.ActiveAutoHideContent, t.vertical);
            }
        }

        /// <summary>The slid-out window of an auto-hidden pane: the splitter on its inner edge, the pane in the rest.</summary>
        class AutoHideWindow : DockPanel.AutoHideWindowControl
        {
            public AutoHideWindow(DockPanel panel) : base(panel) { }

            /// <summary>Repaints the strips so the tab of the slid-out content shows as selected.</summary>
            protected override void OnActiveContentChanged(EventArgs e)
            {
                base.OnActiveContentChanged(e);
                foreach (Control c in DockPanel.Controls)
                    if (c is AutoHideStripBase) c.Invalidate();
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                switch (DockState)
                {
                    case DockState.DockBottomAutoHide: m_splitter.Dock = DockStyle.Top; break;
                    case DockState.DockTopAutoHide: m_splitter.Dock = DockStyle.Bottom; break;
                    case DockState.DockLeftAutoHide: m_splitter.Dock = DockStyle.Right; break;
                    case DockState.DockRightAutoHide: m_splitter.Dock = DockStyle.Left; break;
                }
                base.OnLayout(levent);
                if (ActivePane != null) ActivePane.Bounds = DisplayingRectangle;
            }
        }

        /// <summary>The splitter of a docked or slid-out window: dragging it resizes the window.</summary>
        class WindowSplitter : SplitterBase
        {
            readonly ISplitterHost host;

            public WindowSplitter(ISplitterHost host) { this.host = host; BackColor = SystemColors.ControlDark; }

            protected override int SplitterSize =>
                host.IsDockWindow ? host.DockPanel.Theme.Measures.SplitterSize : host.DockPanel.Theme.Measures.AutoHideSplitterSize;

            protected override void StartDrag() =>
                host.DockPanel.BeginDrag((ISplitterDragSource)host, Parent.RectangleToScreen(Bounds));
        }

        /// <summary>Where a dragged pane would land: a translucent box over that place.</summary>
        class Outline : DockOutlineBase
        {
            readonly DragForm form = new DragForm { StartPosition = FormStartPosition.Manual, BackColor = SystemColors.Highlight, Opacity = 0.4 };

            protected override void OnShow()
            {
                if (DockTo == null) form.Bounds = FloatWindowBounds;
                else
                {
                    var r = DockTo is DockPanel panel ? panel.RectangleToScreen(panel.DockArea) : DockTo.RectangleToScreen(DockTo.ClientRectangle);
                    int part = DockTo is DockPanel ? 4 : 2;
                    if (Dock == DockStyle.Left) r.Width /= part;
                    if (Dock == DockStyle.Right) { r.X += r.Width - r.Width / part; r.Width /= part; }
                    if (Dock == DockStyle.Top) r.Height /= part;
                    if (Dock == DockStyle.Bottom) { r.Y += r.Height - r.Height / part; r.Height /= part; }
                    form.Bounds = r;
                }
                form.Show(false);
            }

            protected override void OnClose() => form.Hide();
        }

        /// <summary>A square marked with an arrow for docking at one edge of the panel.</summary>
        class PanelIndicator : Label, DockPanel.IPanelIndicator
        {
            readonly DockStyle dock;

            public PanelIndicator(DockStyle dock)
            {
                this.dock = dock;
                Size = new Size(32, 32);
                BorderStyle = BorderStyle.FixedSingle;
                BackColor = SystemColors.Window;
                TextAlign = ContentAlignment.MiddleCenter;
                Text = dock == DockStyle.Left ? "←" : dock == DockStyle.Right ? "→" : dock == DockStyle.Top ? "↑" : dock == DockStyle.Bottom ? "↓" : "□";
            }

            /// <summary>
            /// Only stored: setting it neither repaints nor highlights this square, unlike
            /// PaneIndicator below and the ThemeVS20xx panel indicators, which show the edge under
            /// the cursor as active.
            /// </summary>
            public DockStyle Status { get; set; }

            public DockStyle HitTest(Point pt) => Visible && RectangleToScreen(ClientRectangle).Contains(pt) ? dock : DockStyle.None;
        }

        /// <summary>A cross of five squares over a pane: its edges and its middle (dock as a tab).</summary>
        class PaneIndicator : Control, DockPanel.IPaneIndicator
        {
            const int Cell = 32;
            static readonly Point[] Cells = { new Point(1, 0), new Point(0, 1), new Point(1, 1), new Point(2, 1), new Point(1, 2) };
            static readonly DockStyle[] Docks = { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom };

            public PaneIndicator()
            {
                Size = new Size(3 * Cell, 3 * Cell);
                Region = new Region(DisplayingGraphicsPath);
            }

            DockStyle status;

            public DockStyle Status { get => status; set { status = value; Invalidate(); } }

            public GraphicsPath DisplayingGraphicsPath
            {
                get
                {
                    var path = new GraphicsPath();
                    foreach (var c in Cells) path.AddRectangle(new Rectangle(c.X * Cell, c.Y * Cell, Cell, Cell));
                    return path;
                }
            }

            public DockStyle HitTest(Point pt)
            {
                if (!Visible) return DockStyle.None;
                var p = PointToClient(pt);
                for (int i = 0; i < Cells.Length; i++)
                    if (new Rectangle(Cells[i].X * Cell, Cells[i].Y * Cell, Cell, Cell).Contains(p)) return Docks[i];
                return DockStyle.None;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                for (int i = 0; i < Cells.Length; i++)
                {
                    var r = new Rectangle(Cells[i].X * Cell, Cells[i].Y * Cell, Cell - 1, Cell - 1);
                    e.Graphics.FillRectangle(Docks[i] == Status ? SystemBrushes.Highlight : SystemBrushes.Window, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                }
            }
        }
    }
}
