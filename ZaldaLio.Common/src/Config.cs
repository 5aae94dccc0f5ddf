using System;

namespace ZaldaLio.Common
{
    /// <summary>
    /// 程序配置
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 程序目录，以目录分隔符结尾
        /// </summary>
        public static string AppPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}
