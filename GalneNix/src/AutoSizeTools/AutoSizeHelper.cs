using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AutoSizeTools
{
    /// <summary>
    /// 控件自适应的基类：记录容器及其中控件的设计尺寸比率，容器尺寸变化时按比率更新控件
    /// </summary>
    public class AutoSizeHelper
    {
        protected Control _container;

        /// <summary>
        /// 控件名（ListView 为列标题）到比率
        /// </summary>
        protected Dictionary<string, ScaleRate> scaleMap = new Dictionary<string, ScaleRate>();

        /// <summary>
        /// ToolStrip 项名到比率
        /// </summary>
        protected Dictionary<string, ScaleRate> toolStripScaleMap = new Dictionary<string, ScaleRate>();

        /// <summary>
        /// 窗体设计时的客户区尺寸
        /// </summary>
        protected Size formDesignedSize;

        /// <summary>
        /// GroupBox、Panel 设计时的尺寸
        /// </summary>
        protected Dictionary<string, Size> ContainerDesignSizes = new Dictionary<string, Size>();

        public AutoSizeHelper()
        {
        }

        public AutoSizeHelper(Control container)
        {
            SetContainer(container);
        }

        public virtual void SetContainer(Control container)
        {
            _container = container;
        }

        public virtual void UpdateControls()
        {
        }
    }
}
