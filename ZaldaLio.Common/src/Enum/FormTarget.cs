/*
 * Defines two named choices, blank and tab, for a form target.
 */
namespace ZaldaLio.Common.Enum {
    public enum FormTarget { blank,tab }
}
