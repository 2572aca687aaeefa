namespace QuasaRo.mx.cfdis.ws2014
{
    using System.Configuration;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the stamping web service (ASMX, SOAP 1.1): stamps a zipped CFDI and cancels one. Its address is
    /// the appSetting "QuasaRo.WsTimbrado".
    /// </summary>
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "WsTimbradoSoap", Namespace = "http://cfdis.mx/ws2014/")]
    public partial class WsTimbrado : SoapHttpClientProtocol
    {
        public WsTimbrado()
        {
            this.Url = ConfigurationManager.AppSettings["QuasaRo.WsTimbrado"];
        }

        /// <summary>Sends the zipped CFDI (test or production stamping) and answers the zipped stamped CFDI.</summary>
        [SoapDocumentMethod("http://cfdis.mx/ws2014/TimbrarZip", RequestNamespace = "http://cfdis.mx/ws2014/", ResponseNamespace = "http://cfdis.mx/ws2014/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] TimbrarZip([XmlElement(DataType = "base64Binary")] byte[] archivoZip, bool esPrueba)
        {
            object[] results = this.Invoke("TimbrarZip", new object[] { archivoZip, esPrueba });
            return ((byte[])(results[0]));
        }

        /// <summary>Cancels a stamped CFDI, signing the request with the issuer's CSD as a PKCS#12 bundle.</summary>
        [SoapDocumentMethod("http://cfdis.mx/ws2014/CancelarCfdi", RequestNamespace = "http://cfdis.mx/ws2014/", ResponseNamespace = "http://cfdis.mx/ws2014/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CancelaResponse CancelarCfdi(string rfcEmisor, string uuid, [XmlElement(DataType = "base64Binary")] byte[] llavePfx, string password)
        {
            object[] results = this.Invoke("CancelarCfdi", new object[] { rfcEmisor, uuid, llavePfx, password });
            return ((CancelaResponse)(results[0]));
        }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://cfdis.mx/ws2014/")]
    public partial class CancelaResponse
    {
        /// <summary>The cancellation acknowledgement (XML).</summary>
        public string Acuse { get; set; }
    }
}
