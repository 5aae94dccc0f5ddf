namespace ZaldaLio.Common {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    public delegate void InsertPrjFile2StorageCompletedEventHandler(object sender, InsertPrjFile2StorageCompletedEventArgs e);
}
