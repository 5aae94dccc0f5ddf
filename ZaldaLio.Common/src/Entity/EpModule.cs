/*
 * A plain data holder with public fields and no behaviour. Twelve fields are strings, two are bool
 * flags and one is a FormTarget, and each keeps its type's default (null, false or the FormTarget
 * default) until a caller fills it.
 */
using ZaldaLio.Common.Enum;

namespace ZaldaLio.Common.Entity
{
    /// <summary>
    /// 菜单、工具栏上的一个模块
    /// </summary>
    public class EpModule
    {
        public string ModuleName;
        public string ModuleCode;
        public string ToolTip;
        public string ShortKey;
        public string ShortKeyIcon;
        public string VisibleBindInfo;
        public string EnableBindInfo;
        public string AssemblyName_Icon;
        public string ResourceName_Icon;
        public string ModuleUrl;
        public string AssemblyName_Form;
        public string FullClassName_Form;
        public bool blnSeperator;
        public bool RightToLeft;
        public FormTarget Target;
    }
}
