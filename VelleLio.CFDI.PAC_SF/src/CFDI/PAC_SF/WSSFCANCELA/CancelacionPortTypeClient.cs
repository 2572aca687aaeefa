namespace VelleLio.CFDI.PAC_SF.WSSFCANCELA
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>Client of the cancellation service; of its operations the program calls cancelarAsincrono.</summary>
    public class CancelacionPortTypeClient : System.ServiceModel.ClientBase<CancelacionPortType>
    {
        public CancelacionPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public CancelacionAsincronoResponse cancelarAsincrono(string usuario, string password, string uuid, string rfcEmisor, string rfcReceptor,
            byte[] derCertCSD, byte[] derKeyCSD, string contrasenaCSD, string total)
        {
            cancelarAsincronoRequest inValue = new cancelarAsincronoRequest();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.uuid = uuid;
            inValue.rfcEmisor = rfcEmisor;
            inValue.rfcReceptor = rfcReceptor;
            inValue.derCertCSD = derCertCSD;
            inValue.derKeyCSD = derKeyCSD;
            inValue.contrasenaCSD = contrasenaCSD;
            inValue.total = total;
            return base.Channel.cancelarAsincrono(inValue).@return;
        }
    }

    // Message wrappers of CancelacionPortType (SOAP 1.1, document/literal wrapped); those of the operations the
    // program does not call carry no members.
    [MessageContract(WrapperName = "getStatusCancelacionAsincrona", WrapperNamespace = "http://ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getStatusCancelacionAsincronaRequest
    {
    }

    [MessageContract(WrapperName = "getStatusCancelacionAsincronaResponse", WrapperNamespace = "http://ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class getStatusCancelacionAsincronaResponse
    {
    }

    [MessageContract(WrapperName = "enviarSolicitudCancelacionAsincrono", WrapperNamespace = "http://ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class enviarSolicitudCancelacionAsincronoRequest
    {
    }

    [MessageContract(WrapperName = "enviarSolicitudCancelacionAsincronoResponse", WrapperNamespace = "http://ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class enviarSolicitudCancelacionAsincronoResponse
    {
    }

    [MessageContract(WrapperName = "cancelarAsincrono", WrapperNamespace = "http://ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarAsincronoRequest
    {
        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string usuario;

        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public string password;

        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 2)]
        [XmlElement(IsNullable = true)]
        public string uuid;

        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 3)]
        [XmlElement(IsNullable = true)]
        public string rfcEmisor;

        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public string rfcReceptor;

        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 5)]
        [XmlElement(DataType = "base64Binary", IsNullable = true)]
        public byte[] derCertCSD;

        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 6)]
        [XmlElement(DataType = "base64Binary", IsNullable = true)]
        public byte[] derKeyCSD;

        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 7)]
        [XmlElement(IsNullable = true)]
        public string contrasenaCSD;

        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 8)]
        [XmlElement(IsNullable = true)]
        public string total;
    }

    [MessageContract(WrapperName = "cancelarAsincronoResponse", WrapperNamespace = "http://ws.cfdi.solucionfactible.com", IsWrapped = true)]
    public partial class cancelarAsincronoResponse
    {
        [MessageBodyMember(Namespace = "http://ws.cfdi.solucionfactible.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public CancelacionAsincronoResponse @return;
    }

    [System.Serializable]
    [XmlType(Namespace = "http://ws.cfdi.solucionfactible.com/xsd")]
    public class CancelacionAsincronoResponse
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string mensaje { get; set; }

        [XmlElement(Order = 1)]
        public int status { get; set; }
    }
}
