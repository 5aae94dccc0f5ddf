using System;
using System.Resources;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Alvorio.CtlSkin;

namespace ZaldaLio.Common
{
	/// <summary>
	/// 应用程序配置参数
	/// </summary>
	public class AppSetting
	{
		#region 变量定义
		/// <summary>
		/// 软件系统名称
		/// </summary>
        public static string SystemName = string.Empty;

        /// <summary>
        /// 软件系统题目
        /// </summary>
        public static string SystemTitle = string.Empty;

		/// <summary>
		/// 界面风格名称 
		/// </summary>
        public static string SkinName = string.Empty;
		   
		/// <summary>
		/// 界面风格
		/// </summary>
        public static Style SkinStyle = new Style();
        
		/// <summary>
		/// 最新版本下载路径
		/// </summary>
        public static string UpdateDownUrl = string.Empty;
		
		/// <summary>
		/// 配置文件名
		/// </summary>
		public static string IniFileName = "PRCA.set";
		
		/// <summary>
		/// 系统参数
		/// </summary>
        public static SystemOption SysOption;

		/// <summary>
		/// 版权声明
		/// </summary>
		public static string CopyRight = "Copyright © Alvorio 1997 - " + System.DateTime.Now.Year.ToString() + " ";

        /// <summary>
        /// 多种语言国际化的资源读取器。用于实时调用客户端界面中的文字信息
        /// </summary>
        private static System.Resources.ResourceManager resManager;
        
        /// <summary>
        /// 多种语言国际化的资源读取器。用于实时调用客户端界面中的文字信息
        /// </summary>
        public static System.Resources.ResourceManager MyResourceManager
        {
            get
            {
                return AppSetting.resManager;
            }
            set
            {
                AppSetting.resManager = value;
            }
        }

        /// <summary>
        /// 更新信息文件地址
        /// </summary>
        public static string UpdateXml
        {
            get
            {
                // The path is joined by plain concatenation, so the configured UpdateXmlPath must
                // already end with a separator.
                return ConfigGetValue("UpdateXmlPath") + "update.xml";
            }
        }

        /// <summary>
        /// 更新文件下载路径
        /// </summary>
        public static string UpdateDownPath
        {
            get
            {
                return ConfigGetValue("UpdateDownPath") + "\\Update\\";
            }
        }
		#endregion

		/// <summary>
		/// 系统参数
		/// </summary>
		public struct SystemOption
		{
            public string Version;                  //程序最新的版本号
			public string IsOnlyRun;			    //是否允许单客户端登录。为Y表示只能有一个客户端应许登录，一个登陆不了。为N表示可以同时登录多个
            public string IsOpenFormOnControls;     //是否此客户端始终在有控件的最后一个窗体上进行操作
            public string IsAutoUpdate;				//是否自动更新。如果是，则登录时系统进行版本校验。如果检查到服务器端版本比本机版本新，则自动下载最新的软件下来
            public string ServerUrl;				//存放程序最新版的升级下载地址，网址以全路径格式来表示
            public string UpdateTime;				//默认检查更新的时间间隔时间单位为小时
            public string UpdateDownUrl;            //最新版本下载路径
			public string ShowInformationTime;		//显示消息窗口的间隔时间
			public string ShowErrorFlag;			//是否显示错误信息
			public string IsSentLogTime;			//是否发送服务器日志间隔时间
			public string LogUrl;					//日志服务器地址
			public string EMail;					//发送日志信箱
			public string LastUpdateTime;			//最后更新时间
		}
		/// <summary>
		/// 根据给定的值比较两个版本
		/// </summary>
		/// <param name="newver">要比较的新版本</param>
		/// <param name="curVer">要比较的旧版本</param>
		/// <returns>如果新版本　大于　旧版本，则返回真;否则返回假</returns>
		public static bool CheckVersion(string newver , string curVer)
		{
			// The parts are compared as numbers from the left, so "1.3.0" beats "1.2.10"; a missing
			// part counts as 0.
			string[] newParts = newver.Split('.'), curParts = curVer.Split('.');
			for (int i = 0; i < Math.Max(newParts.Length, curParts.Length); i++)
			{
				long newPart = i < newParts.Length ? Utils.StrToLong(newParts[i]) : 0;
				long curPart = i < curParts.Length ? Utils.StrToLong(curParts[i]) : 0;
				if (newPart != curPart)
					return newPart > curPart;
			}
			return false;
		}

		/// <summary>
		/// 提取指定的命令行
		/// </summary>
		/// <param name="appKey">要提取的命令行名称</param>
		/// <returns>返回对应的命令行值</returns>
		public static string ConfigGetValue(string appKey)
		{
			try
			{
				// AppSettings returns null for a missing key, and callers that append to the
				// result get just the suffix.
				return System.Configuration.ConfigurationManager.AppSettings[appKey];
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// 设定指定的命令行
		/// </summary>
		/// <param name="AppKey">要设定的命令行名称</param>
		/// <param name="AppValue">要设定的值</param>
		public static void ConfigSetValue(string AppKey , string AppValue)
		{
            System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
            xDoc.XmlResolver = null;
            // The file edited is the executable's own .config on disk. Values already loaded by
            // ConfigurationManager are not refreshed by this save.
            xDoc.Load(Application.ExecutablePath + ".config");

			XmlNode xNode;
			XmlElement xElem1 = null;

			// If the config file has no appSettings element, xNode is null and the loop below
			// throws.
			xNode = xDoc.SelectSingleNode("//appSettings");
			
			// Only the add elements directly under appSettings are searched.
			foreach (XmlNode addNode in xNode.SelectNodes("add"))
			{
				XmlElement addElem = addNode as XmlElement;
				if (addElem != null && addElem.HasAttribute("key") && addElem.GetAttribute("key") == AppKey)
				{
					xElem1 = addElem;
					break;
				}
			}
			if(xElem1 != null)
            {
                xElem1.SetAttribute("value", AppValue);
            }
			else
			{
				// A missing key is appended to appSettings instead of failing, so the call works
				// as an upsert.
				xElem1 = xDoc.CreateElement("add");
				xElem1.SetAttribute("key",AppKey);
				xElem1.SetAttribute("value",AppValue);
				xNode.AppendChild(xElem1);
			}

            xDoc.Save(Application.ExecutablePath + ".config");
		}
		
		/// <summary>
		/// 检查配置文件的完整性
		/// </summary>
		private static void CheckIniFile()
		{
			if(!File.Exists(IniFileName))
			{
			}
		}

		/// <summary>
		/// 读取界面风格参数文件
		/// </summary>
		/// <param name="iniFileName">文件名</param>
		/// <param name="styleName">风格名称</param>
		public static void GetStyle(string iniFileName , string styleName)
		{
            string[] tmpValue;
			// The style entry is read from the section and key that are both named styleName.
			// Fields are separated by ';' in the order SkinName, BackColor, ForeCoor,
			// SelectBackColor, SelectForeColor, RowColor, BackGroupColor, which is the same order
			// SetStyle writes.
			tmpValue = Utils.SplitString(Utils.IniRead(styleName, styleName , iniFileName), ";");
            SkinStyle.SkinName = tmpValue[0];
            // Missing trailing fields leave the existing SkinStyle colours as they are. An empty
            // field takes the default shown instead.
            if (tmpValue.Length > 1)
            {
                SkinStyle.BackColor = tmpValue[1] == "" ? Color.Gainsboro : ParseColor(tmpValue[1]);
            }
            if (tmpValue.Length > 2)
            {
                SkinStyle.ForeCoor = tmpValue[2] == "" ? Color.White : ParseColor(tmpValue[2]);
            }
            if (tmpValue.Length > 3)
            {
                SkinStyle.SelectBackColor = tmpValue[3] == "" ? Color.White : ParseColor(tmpValue[3]);
            }
            if (tmpValue.Length > 4)
            {
                SkinStyle.SelectForeColor = tmpValue[4] == "" ? Color.White : ParseColor(tmpValue[4]);
            }
            if (tmpValue.Length > 5)
            {
                SkinStyle.RowColor = tmpValue[5] == "" ? Color.White : ParseColor(tmpValue[5]);
            }
            if (tmpValue.Length > 6)
            {
                SkinStyle.BackGroupColor = tmpValue[6] == "" ? Color.White : ParseColor(tmpValue[6]);
            }
		}

        /// <summary>
		/// 读取系统参数
		/// </summary>
		public static void Read()
		{
			CheckIniFile();

			try
			{
                SysOption.IsOnlyRun = Utils.IniRead("AppOption", "IsOnlyRun", IniFileName);
                SysOption.IsAutoUpdate = Utils.IniRead("AppOption", "IsAutoUpdate", IniFileName);
                SysOption.UpdateTime = Utils.IniRead("AppOption", "UpdateTime", IniFileName);
                // UpdateDownUrl is never read from the file. It is reset to empty on every Read.
                SysOption.UpdateDownUrl = "";
                // LogUrl is kept encoded on disk. It is decoded here and encoded again in Save, so
                // the two calls must stay paired.
                SysOption.LogUrl = MD5.DeSecret(Utils.IniRead("LogInfo", "LogUrl", IniFileName));
                SysOption.EMail = Utils.IniRead("LogInfo", "EMail", IniFileName);
                SysOption.Version = Utils.IniRead("Version", "Version", IniFileName);
                SysOption.ServerUrl = Utils.IniRead("Version", "ServerUrl", IniFileName);
                SysOption.LastUpdateTime = Utils.IniRead("Version", "LastUpdateTime", IniFileName);
			}
			catch
			{
				// Any read failure shows a message and leaves the fields already assigned in
				// place. The remaining fields keep their previous values.
				Error.ErrorMsg("初始化配置参数出错 !");
			}
		}

		/// <summary>
		/// 保存系统参数
		/// </summary>
		public static void Save()
		{
			CheckIniFile();
			try
			{
                // Save calls ToString on every field, so a field left null, for example when Read
                // was never called, throws and ends in the error box. The keys written before that
                // point remain saved.
                Utils.IniWrite("AppOption", "IsOnlyRun", SysOption.IsOnlyRun.ToString(), IniFileName);
                Utils.IniWrite("AppOption", "IsAutoUpdate", SysOption.IsAutoUpdate.ToString(), IniFileName);
                Utils.IniWrite("AppOption", "UpdateTime", SysOption.UpdateTime.ToString(), IniFileName);
                Utils.IniWrite("LogInfo", "LogUrl", MD5.Secret(SysOption.LogUrl.ToString()), IniFileName);
                Utils.IniWrite("LogInfo", "EMail", SysOption.EMail.ToString(), IniFileName);

                Utils.IniWrite("Version", "Version", SysOption.Version.ToString(), IniFileName);
                Utils.IniWrite("Version", "ServerUrl", SysOption.ServerUrl.ToString(), IniFileName);
                Utils.IniWrite("Version", "LastUpdateTime", SysOption.LastUpdateTime.ToString(), IniFileName);
			}
			catch (System.Exception err)
			{
				MsgBox.ShowError("保存系统配置参数出错 !" , err);
			}
		}
	

		/// <summary>
		/// 写配置风格
		/// </summary>
		/// <param name="iniFileName">文件名</param>
		/// <param name="styleName">用户名称</param>
        public static void SetStyle(string iniFileName, string styleName)
        {
            string iniInfo;

            if (!File.Exists(iniFileName))
            {
                // An empty file is created first so that the INI write has a file to target.
                File.Create(iniFileName).Close();
            }

            try
            {
                // Color.Name is stored, so a colour that is not a named colour is written as its
                // hex form, which ParseColor reads back.
                iniInfo = SkinStyle.SkinName + ";" + SkinStyle.BackColor.Name.ToString() + ";" + SkinStyle.ForeCoor.Name.ToString() + ";" + SkinStyle.SelectBackColor.Name.ToString() + ";" + SkinStyle.SelectForeColor.Name.ToString() + ";" + SkinStyle.RowColor.Name.ToString() + ";" + SkinStyle.BackGroupColor.Name.ToString();

                Utils.IniWrite(styleName, styleName, iniInfo, iniFileName);
            }
            catch (System.Exception err)
            {
                MsgBox.ShowError("保存用户配置时出错 !", err);
            }
        }

		/// <summary>
		/// A hex ARGB name (as Color.Name gives for a colour that is not a named colour) is read
		/// as that value. Color.FromName does not throw on an unknown name. It returns a colour
		/// that has no ARGB value set.
		/// </summary>
		private static Color ParseColor(string colorName)
		{
			if (string.IsNullOrEmpty(colorName))
			{
				return Color.WhiteSmoke;
			}
			int argb;
			if (int.TryParse(colorName, System.Globalization.NumberStyles.HexNumber, null, out argb))
			{
				return Color.FromArgb(argb);
			}
			return Color.FromName(colorName);
		}
    }
}
