namespace VelleLio.CFDI.PAC_FD.WSFD_TEST
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>Stamping service (SOAP 1.1, document/literal): authenticate for a token, then stamp with it.</summary>
    [ServiceContract(Namespace = WSForcogsaClient.Namespace, ConfigurationName = "WSFD_TEST.WSForcogsa")]
    public interface WSForcogsa
    {
        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        wsAutenticarResponse Autenticar(string usuario, string password);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        wsTimbradoResponse Timbrar(string cfdi, string token);
    }

    public class WSForcogsaClient : ClientBase<WSForcogsa>, WSForcogsa
    {
        public const string Namespace = "http://wstimbrado.facturacfdi.mx/";

        public WSForcogsaClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public wsAutenticarResponse Autenticar(string usuario, string password)
        {
            return base.Channel.Autenticar(usuario, password);
        }

        public wsTimbradoResponse Timbrar(string cfdi, string token)
        {
            return base.Channel.Timbrar(cfdi, token);
        }
    }

    [System.Serializable]
    [XmlType(Namespace = WSForcogsaClient.Namespace)]
    public class wsAutenticarResponse
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string mensaje { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string token { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = WSForcogsaClient.Namespace)]
    public class wsTimbradoResponse
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string cfdi { get; set; }

        [XmlElement(Order = 1)]
        public int codigo { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string mensaje { get; set; }
    }
}
