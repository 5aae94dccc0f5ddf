/*
 * Tests XmlHelper. A DataSet is written to a file under Config.AppPath and read back, first-match
 * node and attribute queries are made on an XML document, an action-result string is built and
 * escaped, and XML text is turned into a DataSet.
 */
using System.Data;
using System.IO;
using Xunit;
using ZaldaLio.Common;

namespace Tests.Common
{
    public class XmlHelperTests
    {
        [Fact]
        public void DataSetWrittenToAnXmlFileIsReadBack()
        {
            DataSet ds = new DataSet("Projects");
            DataTable t = ds.Tables.Add("Unit");
            t.Columns.Add("Code");
            t.Columns.Add("Name");
            t.Rows.Add("01", "土建");
            t.Rows.Add("02", "安装");

            // DataSetToXmlFile is given a bare file name, and the read goes through
            // Config.AppPath, so the writer resolves names under that path.
            XmlHelper.DataSetToXmlFile(ds, "units-test.xml");
            DataSet back = XmlHelper.XmlToDataSet(Path.Combine(Config.AppPath, "units-test.xml"));

            Assert.Equal(2, back.Tables["Unit"].Rows.Count);
            Assert.Equal("安装", back.Tables["Unit"].Rows[1]["Name"]);
            // A file that does not exist gives an empty DataSet, not an exception.
            Assert.Empty(XmlHelper.XmlToDataSet(Path.Combine(Config.AppPath, "missing.xml")).Tables);
        }

        [Fact]
        public void NodeQueriesReadTheFirstMatch()
        {
            var doc = XmlHelper.StringToXml("<a><b id=\"1\">x</b><b id=\"2\">y</b></a>");

            Assert.Equal("x", XmlHelper.SelectNodeValue(doc, "/a/b"));
            Assert.Equal("", XmlHelper.SelectNodeValue(doc, "/a/c"));
            // On the second b, the value returned is its id, "2". A missing node, or one with no
            // attributes such as /a, gives "".
            Assert.Equal("2", XmlHelper.GetNodeAttributesValue(doc, "/a/b[2]"));
            Assert.Equal("", XmlHelper.GetNodeAttributesValue(doc, "/a/c"));
            Assert.Equal("", XmlHelper.GetNodeAttributesValue(doc, "/a"));
            Assert.True(XmlHelper.ExistsNode(doc, "/a/b[@id='2']"));
            Assert.Equal("1", XmlHelper.getXmlAttribute(doc.SelectSingleNode("/a/b"), "id"));
            Assert.Equal("", XmlHelper.getXmlAttribute(doc.SelectSingleNode("/a/b"), "none"));
        }

        [Fact]
        public void ResultStringEscapesQuotesLessThanAndAmpersand()
        {
            string s = XmlHelper.GetResultString(XmlHelper.ActionResult.Error, "a \"b\" <c> & d");

            // Double quotes become single quotes, < becomes &lt;, and & becomes &amp;, while > is
            // left as it is.
            Assert.Equal("<action result=\"Error\" text=\"a 'b' &lt;c> &amp; d\"></action>", s);
            Assert.Equal("a 'b' <c> & d", XmlHelper.StringToXml(s).DocumentElement.GetAttribute("text"));
        }

        [Fact]
        public void XmlStringBecomesADataSet()
        {
            DataSet ds = XmlHelper.XmlStringToDataSet("<r><Row><A>1</A></Row><Row><A>2</A></Row></r>");

            Assert.Equal(2, ds.Tables["Row"].Rows.Count);
            // Empty text gives null here, unlike a missing file, which gives an empty DataSet.
            Assert.Null(XmlHelper.XmlStringToDataSet(""));
        }
    }
}
