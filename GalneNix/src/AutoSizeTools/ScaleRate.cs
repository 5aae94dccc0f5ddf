/*
 * Holds one control's position, size and font size as fractions of its reference container's size.
 */
using System.Windows.Forms;

namespace AutoSizeTools
{
    /// <summary>
    /// 记录控件的尺寸和窗体大小及控件大小的比率
    /// </summary>
    public struct ScaleRate
    {
        public double xRate;
        public double yRate;
        public double wRate;
        public double hRate;
        public double fontRate;
    }
}
