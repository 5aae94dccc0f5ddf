/*
 * Records each control's position, size and font as ratios of its container when SetContainer
 * runs, then UpdateControls multiplies those ratios by the container's current size to lay the
 * controls out again. A ListView scales only its column widths and a ToolStrip only its items; any
 * other container is walked breadth-first. The ratios are kept in maps keyed by column text, item
 * name or control name. SetContainer must run before UpdateControls, and setting FontAdjustRate
 * re-applies the layout once a container is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AutoSizeTools
{
    /// <summary>
    /// 一个自适应窗体大小变化的辅助类,专门设计来用于处理ListView/Form/ToolStrip/GroupBox/Panel中的控件自适应尺寸变化
    /// </summary>
    public class AutoSizeHelperEx:AutoSizeHelper
    {
       
        /// <summary>
        /// Multiplier applied to scaled font sizes; while it is 0, the default, fonts are never
        /// changed. Setting it re-lays out the controls at once if a container is held.
        /// </summary>
        public float FontAdjustRate
        {
            get
            {
                return fontAdjustRate;
            }
            set
            {
                fontAdjustRate = value;
                if (_container != null)
                {
                    UpdateControls();
                }
            }
        }
        private float fontAdjustRate = 0;
        /// <summary>
        /// 默认构造器
        /// </summary>
        public AutoSizeHelperEx()
        {
        }

        /// <summary>
        /// 容器构造器
        /// </summary>
        /// <param name="container"></param>
        public AutoSizeHelperEx(Control container):base(container)
        {
            
        }

        /// <summary>
        /// 设置支持自适应大小变化的容器
        /// </summary>
        /// <param name="container"></param>
        public override void SetContainer(Control container)
        {
            // A null container leaves the current container and the recorded ratios untouched.
            if (container == null) { return; }
            _container = container;

            // A ListView records only column width ratios against the list's width; its items are
            // not touched.
            if (container is ListView)
            {
                ListView lv = container as ListView;
                foreach (ColumnHeader ch in lv.Columns)
                {
                    ScaleRate scaleRate = new ScaleRate
                                          {
                                              wRate = ch.Width * 1.0 / container.Width
                                          };
                    // Columns are keyed by header text, so two columns with the same text share
                    // the last recorded width ratio.
                    scaleMap[ch.Text] = scaleRate;
                }
            }
            else if (container is ToolStrip)
            {
                ToolStrip ts = container as ToolStrip;
                foreach (ToolStripItem tsi in ts.Items)
                {
                    ScaleRate scaleRate = new ScaleRate();
                    scaleRate.wRate = tsi.Width * 1.0 / container.Width;
                    scaleRate.hRate = tsi.Height * 1.0 / container.Height;
                    // Items are keyed by name; two items with the same name keep only the last
                    // one's ratios.
                    toolStripScaleMap[tsi.Name] = scaleRate; 
                }
            }
            else
            {

                if (container is Form)
                {
                    // Direct children of a Form are measured against this client size, which
                    // excludes the border and title bar.
                    formDesignedSize = container.ClientSize;
                }
                Queue<Control> queue = new Queue<Control>();
                queue.Enqueue(_container);

                while (queue.Count > 0)
                {
                    Control ctrl = queue.Dequeue();
                    foreach (object obj in ctrl.Controls)
                    {
                        if (obj is Control)
                        {
                            Control curCtrl = obj as Control;
                            if (curCtrl is Form || curCtrl is ToolStrip) { continue; } //有Form子窗体或者ToolStrip,应该单独当作主容器看待
                            if (curCtrl.Parent is UserControl && !(_container is UserControl))
                            {
                                continue;
                            } //如果一个子容器是UserControl的子级,且UserControl不是本模块的容器,则先不枚举子控件
                            queue.Enqueue(curCtrl);
                        }
                    }

                    // The container itself gets no ratio; every ratio is relative to it or to one
                    // of its descendants.
                    if (ctrl == _container) { continue; }

                    if(ctrl is GroupBox || ctrl is Panel)
                    {
                        // Only the first GroupBox or Panel with a given name has its design size
                        // kept.
                        if (!ContainerDesignSizes.ContainsKey(ctrl.Name))
                            ContainerDesignSizes.Add(ctrl.Name, ctrl.Size);
                    }
                    ScaleRate rate = new ScaleRate();
                    if (ctrl.Parent == _container && _container is Form)
                    {
                        // Example: a button at X 50 in a 400-wide client gives xRate 0.125; if the
                        // client grows to 800, UpdateControls places it at X 100.
                        rate.xRate = ctrl.Location.X*1.0/formDesignedSize.Width;
                        rate.yRate = ctrl.Location.Y*1.0/formDesignedSize.Height;
                        rate.wRate = ctrl.Width*1.0/formDesignedSize.Width;
                        rate.hRate = ctrl.Height*1.0/formDesignedSize.Height;
                        // The font ratio uses the container's smaller outer side: a 9pt font in a
                        // 300 by 400 form gives 0.03, which at 600 by 800 with FontAdjustRate 1
                        // becomes 18pt.
                        rate.fontRate = ctrl.Font.Size/Math.Min(_container.Height, _container.Width);
                    }
                    else
                    {
                        // Other controls are measured against their parent's outer Width and
                        // Height.
                        rate.xRate = ctrl.Location.X*1.0/ctrl.Parent.Width;
                        rate.yRate = ctrl.Location.Y*1.0/ctrl.Parent.Height;
                        rate.wRate = ctrl.Width*1.0/ctrl.Parent.Width;
                        rate.hRate = ctrl.Height*1.0/ctrl.Parent.Height;
                        rate.fontRate = ctrl.Font.Size/Math.Min(_container.Height, _container.Width);
                    }
                    // Controls sharing a Name share one entry, holding the ratios of the last one
                    // visited.
                    scaleMap[ctrl.Name] = rate;
                }
            }
        }
        /// <summary>
        /// 更新控件大小
        /// </summary>
        public override void UpdateControls()
        {
            // Layout is suspended during the changes and resumed at the end of each branch.
            _container.SuspendLayout();
            if (_container is ListView)
            {
                ListView lv = _container as ListView;
                foreach (ColumnHeader ch in lv.Columns)
                {
                    // A column added or renamed after SetContainer has no entry and is left as it
                    // is.
                    if (!scaleMap.ContainsKey(ch.Text)) continue;
                    ScaleRate rate = scaleMap[ch.Text];
                    // A column 100 wide in a 500-wide list has wRate 0.2 and becomes 160 wide when
                    // the list is 800 wide.
                    ch.Width = (int)Math.Round(lv.Width * rate.wRate);
                }
                _container.ResumeLayout();
            }
            else if (_container is ToolStrip)
            {
                ToolStrip ts = _container as ToolStrip;
                foreach (ToolStripItem tsi in ts.Items)
                {
                    // Items added after SetContainer, or whose name was not recorded, are skipped.
                    if (!toolStripScaleMap.ContainsKey(tsi.Name)) continue;
                    ScaleRate rate = toolStripScaleMap[tsi.Name];
                    tsi.Width = (int)Math.Round(rate.wRate * _container.Width);
                    tsi.Height = (int)Math.Round(rate.hRate * _container.Height);
                }

                _container.ResumeLayout(); 
            }
            else
            {
                Queue<Control> queue = new Queue<Control>();
                queue.Enqueue(_container);
                // Breadth-first order resizes each parent before its children are dequeued, so
                // children are scaled against the parent's new size.
                while (queue.Count > 0)
                {
                    Control ctrl = queue.Dequeue();
                    foreach (object obj in ctrl.Controls)
                    {
                        if (obj is Control)
                        {
                            Control curCtrl = obj as Control;
                            if (curCtrl is Form || curCtrl is ToolStrip) { continue; } //有Form子窗体或者ToolStrip,应该单独当作主容器看待
                            if (curCtrl.Parent is UserControl && !(_container is UserControl))
                            {
                                continue;
                            } //如果一个子容器是UserControl的子级,且UserControl不是本模块的容器,则先不枚举子控件
                            queue.Enqueue(curCtrl);
                        }
                    }

                    if (ctrl == _container) { continue; }

                    // Controls not seen by SetContainer keep their current bounds.
                    if (scaleMap.ContainsKey(ctrl.Name))
                    {
                        ScaleRate rate = scaleMap[ctrl.Name];

                        int locationX, locationY, width, height;
                        float fontSize;

                        if (ctrl.Parent == _container && _container is Form)
                        {
                            locationX = (int)Math.Round(rate.xRate * _container.ClientSize.Width);
                            locationY = (int)Math.Round(rate.yRate * _container.ClientSize.Height);
                            width = (int)Math.Round(rate.wRate * _container.ClientSize.Width);
                            height = (int)Math.Round(rate.hRate * _container.ClientSize.Height);
                            // The font size is rounded to two decimals; it is 0 whenever
                            // FontAdjustRate is 0.
                            fontSize = (float)Math.Round(rate.fontRate * Math.Min(_container.Height, _container.Width) * fontAdjustRate, 2);
                        }
                        else
                        {
                            locationX = (int)Math.Round(rate.xRate * ctrl.Parent.Width);
                            locationY = (int)Math.Round(rate.yRate * ctrl.Parent.Height);
                            width = (int)Math.Round(rate.wRate * ctrl.Parent.Width);
                            height = (int)Math.Round(rate.hRate * ctrl.Parent.Height);
                            fontSize = (float)Math.Round(rate.fontRate * Math.Min(_container.Height, _container.Width) * fontAdjustRate, 2);
                        }
                        ctrl.Width = width;
                        ctrl.Height = height;
                        ctrl.Location = new Point(locationX, locationY);
                        // The new font is built from the family and size alone, so the old font's
                        // style is not carried over.
                        if (fontAdjustRate > 0)
                            ctrl.Font = new Font(ctrl.Font.FontFamily, fontSize);
                    }
                }
                _container.ResumeLayout();
            }
        }
    }
}
