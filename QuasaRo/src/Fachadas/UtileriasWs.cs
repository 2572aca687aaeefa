namespace QuasaRo.Fachadas
{
    using System.Configuration;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the account web service (ASMX, SOAP 1.1): the issuer's plan and remaining stamps, and a stamped
    /// document. Its address is the appSetting "QuasaRo.UtileriasWs".
    /// </summary>
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "UtileriasWsSoap", Namespace = "http://cfdis.mx/ws2014/utilerias/")]
    public partial class UtileriasWs : SoapHttpClientProtocol
    {
        public UtileriasWs()
        {
            this.Url = ConfigurationManager.AppSettings["QuasaRo.UtileriasWs"];
        }

        /// <summary>"plan|remaining": plan 1 is unlimited, 2 a number of stamps; -1 an unknown RFC.</summary>
        [SoapDocumentMethod("http://cfdis.mx/ws2014/utilerias/GetIdPlanTimbresRestantes", RequestNamespace = "http://cfdis.mx/ws2014/utilerias/", ResponseNamespace = "http://cfdis.mx/ws2014/utilerias/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetIdPlanTimbresRestantes(string rfc)
        {
            object[] results = this.Invoke("GetIdPlanTimbresRestantes", new object[] { rfc });
            return ((string)(results[0]));
        }

        /// <summary>The stamped document of that issuer, receiver and UUID, or null.</summary>
        [SoapDocumentMethod("http://cfdis.mx/ws2014/utilerias/GetDocumentoXml", RequestNamespace = "http://cfdis.mx/ws2014/utilerias/", ResponseNamespace = "http://cfdis.mx/ws2014/utilerias/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] GetDocumentoXml(string rfcEmisor, string rfcReceptor, string uuid)
        {
            object[] results = this.Invoke("GetDocumentoXml", new object[] { rfcEmisor, rfcReceptor, uuid });
            return ((byte[])(results[0]));
        }
    }
}
