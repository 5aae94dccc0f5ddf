/*
 * Helpers that parse, query and build XML and move data between XML and DataSets, plus
 * process-wide string properties. Parsing turns off external resolution. Queries take XPath text
 * and give "" when nothing matches, while an invalid expression throws. The two DataSet readers
 * fail differently. XmlStringToDataSet logs the message and rethrows, and it returns null for null
 * or empty text. XmlToDataSet logs and hands back an empty DataSet. GetResultString and
 * NodeNameString build fragments by joining strings. The static Action, Code, TableRemark and user
 * properties hold one value for the whole process, seen by every caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace ZaldaLio.Common
{
    /// <summary>
    /// XML操作
    /// </summary>
    public class XmlHelper
    {

        public const string CodeType = "utf-8";

        /// <summary>
        /// XML节点属性的值
        /// </summary>
        public static string getXmlAttribute(XmlNode xn, string attName)
        {
            try
            {
                // A missing attribute makes the indexer return null, and a node with no attributes
                // has null Attributes. Either case throws, and the catch turns it into "", as it
                // does for a null node.
                return xn.Attributes[attName].InnerText;
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// DataSet TO Xml File
        /// <remarks>文件默认在bin目录下</remarks>
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="fileName">保存的XML文件名称</param>
        public static void DataSetToXmlFile(DataSet ds, string fileName)
        {
            XmlDataDocument xmlDataDoc = new XmlDataDocument(ds);
            // XmlDataDocument is bound to the DataSet, so the saved XML is the DataSet's data. The
            // file lands under Config.AppPath joined by a backslash.
            xmlDataDoc.Save(Config.AppPath + "\\" + fileName);
        }

        /// <summary>
        /// 指定路径的节点是否存在
        /// </summary>
        public static bool ExistsNode(XmlDocument xmlDoc, string nodePath)
        {
            // True when the XPath selects at least one node. A malformed expression throws
            // XPathException instead of returning false.
            return xmlDoc.CreateNavigator().Select(nodePath).MoveNext();
        }



        /// <summary>
        /// /获得节点属性值
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="keyName">keyname为XPath字符串</param>
        /// <returns>节点属性</returns>
        public static string GetNodeAttributesValue(XmlDocument doc, string keyName)
        {
            // SelectNodes runs outside the try, so an invalid XPath throws instead of yielding "".
            XmlNodeList nodeList = doc.SelectNodes(keyName);
            try
            {
                // Only the first attribute of the first match is read, whatever its name. When
                // nothing matches, or the match has no attribute, "" is returned.
                return nodeList[0].Attributes[0].Value;
            }
            catch (Exception)
            {
                return "";
            }

        }

        /// <summary>
        /// 返回XML结果字符串
        /// </summary>
        public static string GetResultString(ActionResult enumResultFlag, string msg)
        {
            // Quotes in msg become apostrophes and "&" and "<" are escaped, so the text attribute
            // stays parseable. The enum is written by name, for example result="Success".
            string resultStr = "<action result=\"" + enumResultFlag + "\" text=\"" + msg.Replace("&", "&amp;").Replace("\"", "'").Replace("<", "&lt;") + "\"></action>";
            return resultStr;
        }


        /// <summary>
        /// 返回添加节点的方法
        /// </summary>
        /// <param name="node_name">节点名称</param>
        /// <param name="node_text">节点值</param>
        public static string NodeNameString(string node_name, string node_text)
        {
            // The name is lower-cased in both tags, and node_text goes in as given. For example,
            // ("Name", "x") gives "<name>x</name>".
            string nodeStr = "<" + node_name.ToLower() + ">" + node_text + "</" + node_name.ToLower() + ">";

            return nodeStr;
        }

        /// <summary>
        /// /返回节点的值
        /// </summary>
        /// <param name="xmlDoc">XML文档</param>
        /// <param name="nodePath">nodePath为Xpath字符串</param>
        public static string SelectNodeValue(XmlDocument xmlDoc, string nodePath)
        {
            string result = "";
            // Current.Value of the first match is its string value. For an element, that is all
            // descendant text joined together. With no match, the result stays "".
            XPathNodeIterator xpNode = xmlDoc.CreateNavigator().Select(nodePath);
            if (xpNode.MoveNext())
            {
                result = xpNode.Current.Value;
            }
            return result;

        }

        /// <summary>
        /// /返回节点的值
        /// </summary>
        public static string SelectNodeValue(XPathNodeIterator nodeIterator, string nodeName)
        {
            string result = "";
            // Searches only the direct children of the iterator's current node, by local name in
            // the empty namespace. The caller must already have moved the iterator onto a node.
            // Unlike the other overload, the value is trimmed.
            XPathNodeIterator myNode = nodeIterator.Current.SelectChildren(nodeName, "");
            if (myNode.MoveNext())
            {
                result = myNode.Current.Value.Trim();
            }
            return result;
        }

        /// <summary>
        /// 字符串转换为XML对象
        /// </summary>
        public static XmlDocument StringToXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops external DTDs and entities from being fetched during parsing.
            // Malformed text still throws XmlException from LoadXml.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(strXml);
            return xmlDoc;
        }


        /// <summary>
        /// Xml文件转换为DataSet
        /// </summary>
        /// <param name="xmlStr">要转化为字符串的xml字符串</param>
        /// <returns>转换后的dataset</returns>
        public static DataSet XmlStringToDataSet(string xmlStr)
        {
            // Null or empty text skips parsing and returns null, not an empty DataSet.
            if (!string.IsNullOrEmpty(xmlStr))
            {
                StringReader stream = null;
                XmlTextReader reader = null;
                try
                {
                    DataSet xmlDS = new DataSet();
                    stream = new StringReader(xmlStr);
                    //从stream装载到XmlTextReader
                    reader = new XmlTextReader(stream);
                    reader.XmlResolver = null;
                    // Without an inline schema, ReadXml infers tables and columns from the element
                    // nesting.
                    xmlDS.ReadXml(reader);
                    return xmlDS;
                }
                catch (Exception ex)
                {
                    // Only the message is logged, and then the exception goes back to the caller.
                    Error.ErrorMsg(ex.Message);
                    throw (ex);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        stream.Close();
                        stream.Dispose();
                    }

                }
            }
            return null;
        }


        /// <summary>
        /// XML文件转换为DataSet
        /// </summary>
        public static DataSet XmlToDataSet(string fileName)
        {
            DataSet dataSet = new DataSet();

            if (File.Exists(fileName))
            {
                FileStream fs = new FileStream(fileName, FileMode.Open);
                try
                {
                    XmlDataDocument xmldata = new XmlDataDocument();
                    xmldata.DataSet.ReadXml(new StreamReader(fs));
                    // The loaded data is kept only when the first table has rows. A missing file,
                    // no tables, an empty first table or a read error all give the same empty
                    // DataSet.
                    if (xmldata.DataSet.Tables.Count > 0)
                    {
                        if (xmldata.DataSet.Tables[0].Rows.Count > 0)
                            dataSet = xmldata.DataSet;
                    }


                    fs.Close();
                }
                catch (Exception ex)
                {
                    //错误处理代码
                    Error.ErrorMsg(ex.Message);
                }
                finally
                { fs.Close(); }
            }

            return dataSet;
        }

        /// <summary>
        /// GetResultString writes these names as text, so renaming a member changes the result
        /// attribute callers see.
        /// </summary>
        public enum ActionResult
        {
            Success,
            Error,
            Exists
        }

        public enum ActionType
        {
            Query,
            Add,
            Update,
            Delete,
            Exists
        }

        /// <summary>
        /// Static backing fields shared by every caller in the process. The first three start as
        /// "", while the user fields start as null.
        /// </summary>
        private static string _action = "";

        public static string Action
        {
            get { return _action; }
            set { _action = value; }
        }
        private static string _code = "";

        public static string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        private static string _tableRemark = "";

        public static string TableRemark
        {
            get { return _tableRemark; }
            set { _tableRemark = value; }
        }

        private static string _userId;

        public static string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private static string _userName;

        public static string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        private static string _userOrgname;

        public static string UserOrgname
        {
            get { return _userOrgname; }
            set { _userOrgname = value; }
        }

    }
}
