namespace VelleLio.CFDI.PAC_SF.WSSFT
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>Client of the production stamping service; of its operations the program calls timbrar.</summary>
    public class TimbradoPortTypeClient : System.ServiceModel.ClientBase<TimbradoPortType>
    {
        public TimbradoPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public CFDICertificacion timbrar(string usuario, string password, byte[] cfdi, bool zip)
        {
            timbrarRequest inValue = new timbrarRequest();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.cfdi = cfdi;
            inValue.zip = zip;
            return base.Channel.timbrar(inValue).@return;
        }
    }

    // Message wrappers of TimbradoPortType (SOAP 1.1, document/literal wrapped); those of the operations the
    // program does not call carry no members.
    [MessageContract(WrapperName = "cancelar", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarRequest
    {
    }

    [MessageContract(WrapperName = "cancelarResponse", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarResponse
    {
    }

    [MessageContract(WrapperName = "enviarSolicitudCancelacion", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class enviarSolicitudCancelacionRequest
    {
    }

    [MessageContract(WrapperName = "enviarSolicitudCancelacionResponse", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class enviarSolicitudCancelacionResponse
    {
    }

    [MessageContract(WrapperName = "timbrarBase64", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class timbrarBase64Request
    {
    }

    [MessageContract(WrapperName = "timbrarBase64Response", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class timbrarBase64Response
    {
    }

    [MessageContract(WrapperName = "timbrar", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class timbrarRequest
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement(DataType = "base64Binary", IsNullable = true)]
        public byte[] cfdi;

        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 3)]
        public bool zip;
    }

    [MessageContract(WrapperName = "timbrarResponse", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class timbrarResponse
    {
        [MessageBodyMember(Namespace = "http://timbrado.ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public CFDICertificacion @return;
    }

    [MessageContract(WrapperName = "cancelarBase64", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarBase64Request
    {
    }

    [MessageContract(WrapperName = "cancelarBase64Response", WrapperNamespace = "http://timbrado.ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarBase64Response
    {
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
