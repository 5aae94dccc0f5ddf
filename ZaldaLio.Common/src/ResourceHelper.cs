/*
 * Three static readers of embedded resources: an image by name from this library's own resource
 * table, the MenuBar.xml manifest resource loaded into an XmlDocument, and a named manifest image
 * from an assembly loaded by name. Only GetImage checks its input and catches failures, logging
 * the message through Error. The other two pass exceptions on, so a missing MenuBar.xml ends in an
 * exception from Load.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;

namespace ZaldaLio.Common
{
    /// <summary>
    /// 读取嵌入资源：图片与菜单配置
    /// </summary>
    public class ResourceHelper
    {
        /// <summary>
        /// 本库资源中名为 name 的图片，没有时为 null
        /// </summary>
        public static Image getImageFromResource(string name)
        {
            return Properties.Resources.ResourceManager.GetObject(name) as Image;
        }

        /// <summary>
        /// 菜单与工具栏配置（嵌入资源 MenuBar.xml）
        /// </summary>
        public static XmlDocument ReadMenuBarXml_From_Resource()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, any DTD or external entity the XML names is not fetched while
            // loading.
            doc.XmlResolver = null;
            using (Stream stream = typeof(ResourceHelper).Assembly.GetManifestResourceStream("ZaldaLio.Common.MenuBar.xml"))
            {
                doc.Load(stream);
            }
            return doc;
        }

        /// <summary>
        /// 程序集 assemblyName 中名为 resourceName 的嵌入图片；名称为空或找不到时为 null
        /// </summary>
        public static Image GetImage(string assemblyName, string resourceName)
        {
            if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(resourceName))
            {
                return null;
            }
            try
            {
                Stream stream = Assembly.Load(assemblyName).GetManifestResourceStream(resourceName);
                return stream == null ? null : Image.FromStream(stream);
            }
            catch (System.Exception ex)
            {
                Error.ErrorMsg(ex.Message);
                return null;
            }
        }
    }
}
