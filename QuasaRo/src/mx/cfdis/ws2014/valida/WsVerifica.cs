namespace QuasaRo.mx.cfdis.ws2014.valida
{
    using System.Configuration;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the verification web service (ASMX, SOAP 1.1): checks the seal and the stamp of a CFDI, or the
    /// text of its QR code. Its address is the appSetting "QuasaRo.WsVerifica".
    /// </summary>
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "WsVerificaSoap", Namespace = "http://cfdis.mx/ws2014/valida/")]
    public partial class WsVerifica : SoapHttpClientProtocol
    {
        public WsVerifica()
        {
            this.Url = ConfigurationManager.AppSettings["QuasaRo.WsVerifica"];
        }

        [SoapDocumentMethod("http://cfdis.mx/ws2014/valida/VerificaXml", RequestNamespace = "http://cfdis.mx/ws2014/valida/", ResponseNamespace = "http://cfdis.mx/ws2014/valida/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ResultadoVerificacion VerificaXml([XmlElement(DataType = "base64Binary")] byte[] xml)
        {
            object[] results = this.Invoke("VerificaXml", new object[] { xml });
            return ((ResultadoVerificacion)(results[0]));
        }

        [SoapDocumentMethod("http://cfdis.mx/ws2014/valida/VerificaQr", RequestNamespace = "http://cfdis.mx/ws2014/valida/", ResponseNamespace = "http://cfdis.mx/ws2014/valida/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string VerificaQr(string cadenaQr)
        {
            object[] results = this.Invoke("VerificaQr", new object[] { cadenaQr });
            return ((string)(results[0]));
        }
    }

    /// <summary>What the verification service found in a document.</summary>
    [System.Serializable]
    [XmlType(Namespace = "http://cfdis.mx/ws2014/valida/")]
    public partial class ResultadoVerificacion
    {
        public bool EsValido { get; set; }
        public string Mensaje { get; set; }
        public string Uuid { get; set; }
        public string RfcEmisor { get; set; }
        public string RfcReceptor { get; set; }
        public decimal Total { get; set; }
        public bool SelloCfdValido { get; set; }
        public bool SelloSatValido { get; set; }
    }
}
