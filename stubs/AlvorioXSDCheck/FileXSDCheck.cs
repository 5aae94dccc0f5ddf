// Stand-in for the maker's bill file check (AlvorioXSDCheck): validates a bill XML against the
// schema that the bill engine stand-in ships (XSD/QingDan.xsd in the app folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace AlvorioXSDCheck
{
    public class FileXSDCheck
    {
        /// <summary>
        /// The schema errors of the bill file, empty when it is valid; errMsg then says which file failed.
        /// fileKind: "15" tender bill, "16" bid bill, "17" control price bill (one schema serves all three).
        /// </summary>
        public List<string> CheckXSDFile(string xmlFile, string diQu, string projectType, string biaoDuanType, string fileKind,
            string useZBTempCode, string reserved1, string reserved2, string reserved3, ref string errMsg)
        {
            var errors = new List<string>();
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            settings.Schemas.Add(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XSD", "QingDan.xsd"));
            settings.ValidationEventHandler += (s, e) => errors.Add(e.Message);
            try
            {
                using (XmlReader reader = XmlReader.Create(xmlFile, settings))
                {
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlException ex)
            {
                errors.Add(ex.Message);
            }
            if (errors.Count > 0)
            {
                errMsg = "清单文件校验未通过";
            }
            return errors;
        }
    }
}
