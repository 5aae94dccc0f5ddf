/*
 * Enumerates twenty-one skin choices, valued zero through twenty in declaration order.
 */
namespace ZaldaLio.Common {
    public enum SkinType { Calmness,DeepCyan,Eighteen,Emerald,GlassBrown,Longhorn,MacOS,Midsummer,MP10,MSN,OneBlue,Page,RealOne,Silver,SportsBlack,SteelBlack,vista1,Vista2,Warm,Wave,XPSilver }
}
