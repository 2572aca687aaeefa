namespace VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>Client of the utilities service; of its operations the program calls getFecha, getTimbres and buscar.</summary>
    public class UtileriasPortTypeClient : System.ServiceModel.ClientBase<UtileriasPortType>
    {
        public UtileriasPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public System.Nullable<System.DateTime> getFecha()
        {
            return base.Channel.getFecha(new getFechaRequest()).@return;
        }

        public ResponseTimbres getTimbres(string usuario, string password, string rfcEmisor)
        {
            getTimbresRequest inValue = new getTimbresRequest();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.rfcEmisor = rfcEmisor;
            return base.Channel.getTimbres(inValue).@return;
        }

        public ResponseBuscar buscar(string usuario, string password, ParametrosBuscar parametros)
        {
            buscarRequest inValue = new buscarRequest();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.parametros = parametros;
            return base.Channel.buscar(inValue).@return;
        }
    }

    // Message wrappers of UtileriasPortType (SOAP 1.1, document/literal wrapped); those of the operations the
    // program does not call carry no members.
    [MessageContract(WrapperName = "buscar", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class buscarRequest
    {
        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement(IsNullable = true)]
        public ParametrosBuscar parametros;
    }

    [MessageContract(WrapperName = "buscarResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class buscarResponse
    {
        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public ResponseBuscar @return;
    }

    [MessageContract(WrapperName = "getTimbres", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getTimbresRequest
    {
        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement(IsNullable = true)]
        public string rfcEmisor;
    }

    [MessageContract(WrapperName = "getTimbresResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getTimbresResponse
    {
        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public ResponseTimbres @return;
    }

    [MessageContract(WrapperName = "getFecha", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getFechaRequest
    {
    }

    [MessageContract(WrapperName = "getFechaResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getFechaResponse
    {
        [MessageBodyMember(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public System.Nullable<System.DateTime> @return;
    }

    [MessageContract(WrapperName = "agregarContrato", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarContratoRequest
    {
    }

    [MessageContract(WrapperName = "agregarContratoResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarContratoResponse
    {
    }

    [MessageContract(WrapperName = "agregarContratoTipo", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarContratoTipoRequest
    {
    }

    [MessageContract(WrapperName = "agregarContratoTipoResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarContratoTipoResponse
    {
    }

    [MessageContract(WrapperName = "generarPDF", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class generarPDFRequest
    {
    }

    [MessageContract(WrapperName = "generarPDFResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class generarPDFResponse
    {
    }

    [MessageContract(WrapperName = "getEstatusCFDIBase64", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getEstatusCFDIBase64Request
    {
    }

    [MessageContract(WrapperName = "getEstatusCFDIBase64Response", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getEstatusCFDIBase64Response
    {
    }

    [MessageContract(WrapperName = "agregarEmisor", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarEmisorRequest
    {
    }

    [MessageContract(WrapperName = "agregarEmisorResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarEmisorResponse
    {
    }

    [MessageContract(WrapperName = "agregarEmisorBase64", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarEmisorBase64Request
    {
    }

    [MessageContract(WrapperName = "agregarEmisorBase64Response", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarEmisorBase64Response
    {
    }

    [MessageContract(WrapperName = "getFoliosImplementacion", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getFoliosImplementacionRequest
    {
    }

    [MessageContract(WrapperName = "getFoliosImplementacionResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getFoliosImplementacionResponse
    {
    }

    [MessageContract(WrapperName = "consultaAcuseRecepcion", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class consultaAcuseRecepcionRequest
    {
    }

    [MessageContract(WrapperName = "consultaAcuseRecepcionResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class consultaAcuseRecepcionResponse
    {
    }

    [MessageContract(WrapperName = "getTimbresImplementacion", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getTimbresImplementacionRequest
    {
    }

    [MessageContract(WrapperName = "getTimbresImplementacionResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getTimbresImplementacionResponse
    {
    }

    [MessageContract(WrapperName = "getEstatusCFDI", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getEstatusCFDIRequest
    {
    }

    [MessageContract(WrapperName = "getEstatusCFDIResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getEstatusCFDIResponse
    {
    }

    [MessageContract(WrapperName = "enviar", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class enviarRequest
    {
    }

    [MessageContract(WrapperName = "enviarResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class enviarResponse
    {
    }

    [MessageContract(WrapperName = "agregarUsuario", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarUsuarioRequest
    {
    }

    [MessageContract(WrapperName = "agregarUsuarioResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarUsuarioResponse
    {
    }

    [MessageContract(WrapperName = "getFoliosEmisor", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getFoliosEmisorRequest
    {
    }

    [MessageContract(WrapperName = "getFoliosEmisorResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getFoliosEmisorResponse
    {
    }

    [MessageContract(WrapperName = "agregarEmisorFirmaFiel", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarEmisorFirmaFielRequest
    {
    }

    [MessageContract(WrapperName = "agregarEmisorFirmaFielResponse", WrapperNamespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class agregarEmisorFirmaFielResponse
    {
    }

    [System.Serializable]
    [XmlType(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class ResponseTimbres
    {
        [XmlElement(Order = 0)]
        public int contratados { get; set; }

        [XmlElement(Order = 1)]
        public int disponibles { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string mensaje { get; set; }

        [XmlElement(Order = 3)]
        public int status { get; set; }

        [XmlElement(Order = 4)]
        public int usados { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class ResponseBuscar
    {
        [XmlElement(Order = 0)]
        public int cantidad { get; set; }

        [XmlIgnore]
        public bool cantidadSpecified { get; set; }

        [XmlElement("cfdis", IsNullable = true, Order = 1)]
        public CFDIDatos[] cfdis { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string mensaje { get; set; }

        [XmlElement(Order = 3)]
        public int status { get; set; }

        [XmlIgnore]
        public bool statusSpecified { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class CFDIDatos
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public System.Nullable<bool> cancelado { get; set; }

        [XmlIgnore]
        public bool canceladoSpecified { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string emisorNombre { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string emisorRFC { get; set; }

        [XmlElement(IsNullable = true, Order = 3)]
        public System.Nullable<System.DateTime> fechaCancelacion { get; set; }

        [XmlIgnore]
        public bool fechaCancelacionSpecified { get; set; }

        [XmlElement(IsNullable = true, Order = 4)]
        public System.Nullable<System.DateTime> fechaEmision { get; set; }

        [XmlIgnore]
        public bool fechaEmisionSpecified { get; set; }

        [XmlElement(IsNullable = true, Order = 5)]
        public System.Nullable<System.DateTime> fechaTimbrado { get; set; }

        [XmlIgnore]
        public bool fechaTimbradoSpecified { get; set; }

        [XmlElement(IsNullable = true, Order = 6)]
        public string folio { get; set; }

        [XmlElement(IsNullable = true, Order = 7)]
        public string receptorNombre { get; set; }

        [XmlElement(IsNullable = true, Order = 8)]
        public string receptorRFC { get; set; }

        [XmlElement(IsNullable = true, Order = 9)]
        public string selloDigital { get; set; }

        [XmlElement(IsNullable = true, Order = 10)]
        public string selloSAT { get; set; }

        [XmlElement(IsNullable = true, Order = 11)]
        public string serie { get; set; }

        [XmlElement(IsNullable = true, Order = 12)]
        public System.Nullable<decimal> total { get; set; }

        [XmlIgnore]
        public bool totalSpecified { get; set; }

        [XmlElement(IsNullable = true, Order = 13)]
        public string uuid { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class CFDICertificacion
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string mensaje { get; set; }

        [XmlElement("resultados", IsNullable = true, Order = 1)]
        public ResultadoCertificacion[] resultados { get; set; }

        [XmlElement(Order = 2)]
        public int status { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class ResultadoCertificacion
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string cadenaOriginal { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string certificadoSAT { get; set; }

        [XmlElement(DataType = "base64Binary", IsNullable = true, Order = 2)]
        public byte[] cfdiTimbrado { get; set; }

        [XmlElement(IsNullable = true, Order = 3)]
        public System.Nullable<System.DateTime> fechaTimbrado { get; set; }

        [XmlElement(IsNullable = true, Order = 4)]
        public string mensaje { get; set; }

        [XmlElement(DataType = "base64Binary", IsNullable = true, Order = 5)]
        public byte[] qrCode { get; set; }

        [XmlElement(IsNullable = true, Order = 6)]
        public string selloSAT { get; set; }

        [XmlElement(Order = 7)]
        public int status { get; set; }

        [XmlElement(IsNullable = true, Order = 8)]
        public string uuid { get; set; }

        [XmlElement(IsNullable = true, Order = 9)]
        public string versionTFD { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class CFDICancelacion
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string mensaje { get; set; }

        [XmlElement("resultados", IsNullable = true, Order = 1)]
        public ResultadoCancelacion[] resultados { get; set; }

        [XmlElement(Order = 2)]
        public int status { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class ResultadoCancelacion
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string mensaje { get; set; }

        [XmlElement(Order = 1)]
        public int status { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string statusUUID { get; set; }

        [XmlElement(IsNullable = true, Order = 3)]
        public string uuid { get; set; }
    }
}
