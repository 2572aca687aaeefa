namespace VelleLio.CFDI.PAC_FD.WSFD_Cancelacion
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>Cancellation service (SOAP 1.1, document/literal): operation Cancela.</summary>
    [ServiceContract(Namespace = CancelacionClient.Namespace, ConfigurationName = "WSFD_Cancelacion.Cancelacion")]
    public interface Cancelacion
    {
        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Name = "Cancela", Action = "", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        responseCancel1 Cancela_1([MessageParameter(Name = "request")] requestCancel1 request);
    }

    public class CancelacionClient : ClientBase<Cancelacion>, Cancelacion
    {
        public const string Namespace = "http://cancelacion.facturacfdi.mx/";

        public CancelacionClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public responseCancel1 Cancela_1(requestCancel1 request)
        {
            return base.Channel.Cancela_1(request);
        }
    }

    [System.Serializable]
    [XmlType(Namespace = CancelacionClient.Namespace)]
    public class requestCancel1
    {
        [XmlElement("folios", IsNullable = true, Order = 0)]
        public string[] folios { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string password_certs { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string password_servicio { get; set; }

        [XmlElement(DataType = "base64Binary", IsNullable = true, Order = 3)]
        public byte[] privatekey { get; set; }

        [XmlElement(DataType = "base64Binary", IsNullable = true, Order = 4)]
        public byte[] publickey { get; set; }

        [XmlElement(IsNullable = true, Order = 5)]
        public string rfc { get; set; }

        [XmlElement(IsNullable = true, Order = 6)]
        public string usuario_servicio { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = CancelacionClient.Namespace)]
    public class responseCancel1
    {
        [XmlElement("folios", IsNullable = true, Order = 0)]
        public folio[] folios { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string mensaje { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = CancelacionClient.Namespace)]
    public class folio
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string estatusUUID { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string mensaje { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string uuid { get; set; }
    }
}
