namespace VelleLio.CFDI.PAC_FD.WS_CONSULTA
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>Account service (SOAP 1.1, document/literal): stamp balance and search of stamped CFDIs.</summary>
    [ServiceContract(Namespace = WSConsultaClient.Namespace, ConfigurationName = "WS_CONSULTA.WSConsulta")]
    public interface WSConsulta
    {
        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        wsConsultaTransaccionesResponse ConsultaTransacciones(accesos accesos);

        [XmlSerializerFormat(SupportFaults = true)]
        [OperationContract(Action = "", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        wsConsultaCFDIResponse ConsultaCFDI(accesos accesos, parametroBusqueda[] parametros, int limit, int offset);
    }

    public class WSConsultaClient : ClientBase<WSConsulta>, WSConsulta
    {
        public const string Namespace = "http://consulta.facturacfdi.mx/";

        public WSConsultaClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public wsConsultaTransaccionesResponse ConsultaTransacciones(accesos accesos)
        {
            return base.Channel.ConsultaTransacciones(accesos);
        }

        public wsConsultaCFDIResponse ConsultaCFDI(accesos accesos, parametroBusqueda[] parametros, int limit, int offset)
        {
            return base.Channel.ConsultaCFDI(accesos, parametros, limit, offset);
        }
    }

    [System.Serializable]
    [XmlType(Namespace = WSConsultaClient.Namespace)]
    public class accesos
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string password { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string usuario { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = WSConsultaClient.Namespace)]
    public class parametroBusqueda
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string nombreParametro { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string operador { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string valorParametro { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = WSConsultaClient.Namespace)]
    public class wsConsultaTransaccionesResponse
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string mensaje { get; set; }

        [XmlElement("resumenesTransacciones", IsNullable = true, Order = 1)]
        public resumenTransacciones[] resumenesTransacciones { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = WSConsultaClient.Namespace)]
    public class resumenTransacciones
    {
        [XmlElement(Order = 0)]
        public long totalContratadas { get; set; }

        [XmlElement(Order = 1)]
        public long totalDisponibles { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = WSConsultaClient.Namespace)]
    public class wsConsultaCFDIResponse
    {
        [XmlElement(Order = 0)]
        public int codigoRespuesta { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string mensajeRespuesta { get; set; }

        [XmlElement("registrosCFDI", IsNullable = true, Order = 2)]
        public registroCFDI[] registrosCFDI { get; set; }

        [XmlElement(Order = 3)]
        public long totalRegistros { get; set; }
    }

    [System.Serializable]
    [XmlType(Namespace = WSConsultaClient.Namespace)]
    public class registroCFDI
    {
        [XmlElement(IsNullable = true, Order = 0)]
        public string UUID { get; set; }

        [XmlElement(IsNullable = true, Order = 1)]
        public string fechaEmision { get; set; }

        [XmlElement(IsNullable = true, Order = 2)]
        public string fechaTimbrado { get; set; }

        [XmlElement(IsNullable = true, Order = 3)]
        public string folio { get; set; }

        [XmlElement(Order = 4)]
        public decimal importe { get; set; }

        [XmlIgnore]
        public bool importeSpecified { get; set; }

        [XmlElement(IsNullable = true, Order = 5)]
        public string rfcEmisor { get; set; }

        [XmlElement(IsNullable = true, Order = 6)]
        public string rfcReceptor { get; set; }

        [XmlElement(IsNullable = true, Order = 7)]
        public string serie { get; set; }
    }
}
