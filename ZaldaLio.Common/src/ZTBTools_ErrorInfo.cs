/*
 * Calls a SOAP web service synchronously. Each public method packs its arguments, in signature
 * order, into an array for SoapHttpClientProtocol.Invoke, which blocks until the reply arrives and
 * throws on a fault. The class sets no Url, so a caller must set one before the first call. Only
 * InsertErrorBasicInfo returns a value; the other three take a guid string first. The four
 * event-argument classes carry the outcome of a call that completed asynchronously.
 */
namespace ZaldaLio.Common {
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// 错误报告服务的客户端代理：基本信息、分块上传的工程文件与日志
    /// </summary>
    [WebServiceBinding(Name = "ZTBTools_ErrorInfoSoap", Namespace = "http://tempuri.org/")]
    public class ZTBTools_ErrorInfo : SoapHttpClientProtocol {

        /// <summary>
        /// The action URI and namespaces must equal those the service declares, or the server
        /// cannot match the request to its method.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/InsertErrorBasicInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/")]
        public string InsertErrorBasicInfo(string name, string email, string phone, string errorInfo, string description, string kind, DateTime time, string sysNameAndVersion) {
            object[] results = this.Invoke("InsertErrorBasicInfo", new object[] { name, email, phone, errorInfo, description, kind, time, sysNameAndVersion });
            // Invoke returns the reply's values with the return value first, hence the cast of
            // element 0.
            return ((string)(results[0]));
        }

        /// <summary>
        /// The base64Binary data type sends the byte array as base64 text, about four characters
        /// for every three bytes.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/UploadStepPrjFileBytes", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/")]
        public void UploadStepPrjFileBytes(string guid, string fileName, [System.Xml.Serialization.XmlElement(DataType = "base64Binary")] byte[] bytes, int offset) {
            this.Invoke("UploadStepPrjFileBytes", new object[] { guid, fileName, bytes, offset });
        }

        [SoapDocumentMethod("http://tempuri.org/InsertPrjFile2Storage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/")]
        public void InsertPrjFile2Storage(string guid, string fileName) {
            this.Invoke("InsertPrjFile2Storage", new object[] { guid, fileName });
        }

        [SoapDocumentMethod("http://tempuri.org/SaveLogFile", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/")]
        public void SaveLogFile(string guid, [System.Xml.Serialization.XmlElement(DataType = "base64Binary")] byte[] bytes) {
            this.Invoke("SaveLogFile", new object[] { guid, bytes });
        }
    }

    public class InsertErrorBasicInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal InsertErrorBasicInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                // Throws instead of returning when the call failed (a TargetInvocationException
                // holding the error) or was cancelled (an InvalidOperationException).
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Operations with no return value need only the error, the cancel flag and the user state that
    /// the base class keeps.
    /// </summary>
    public class UploadStepPrjFileBytesCompletedEventArgs : AsyncCompletedEventArgs {
        internal UploadStepPrjFileBytesCompletedEventArgs(Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public class InsertPrjFile2StorageCompletedEventArgs : AsyncCompletedEventArgs {
        internal InsertPrjFile2StorageCompletedEventArgs(Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public class SaveLogFileCompletedEventArgs : AsyncCompletedEventArgs {
        internal SaveLogFileCompletedEventArgs(Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }
}
