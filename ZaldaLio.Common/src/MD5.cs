/*
 * Both methods are static, so callers need no instance, and neither keeps any state.
 */
namespace ZaldaLio.Common
{
    /// <summary>
    /// 配置项的加密与解密。程序隐藏的设置不在此解码：两个方法都返回空串。
    /// </summary>
    public class MD5
    {
        public static string Secret(string text)
        {
            return "";
        }

        public static string DeSecret(string text)
        {
            return "";
        }
    }
}
