namespace ZaldaLio.Common
{
    /// <summary>
    /// 配置项的 3DES 解密。程序隐藏的设置不在此解码：返回空串。
    /// </summary>
    public class Trip3DES
    {
        public string DecryptString(string value, string key)
        {
            return "";
        }
    }
}
