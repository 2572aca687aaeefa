namespace VelleLio.CFDI.PAC_SF.WSSFCANCELA
{
    using System.ServiceModel;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://ws.cfdi.solucionfactible.com", ConfigurationName="WSSFCANCELA.CancelacionPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface CancelacionPortType
    {
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:getStatusCancelacionAsincrona", ReplyAction="urn:getStatusCancelacionAsincronaResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getStatusCancelacionAsincronaResponse getStatusCancelacionAsincrona(getStatusCancelacionAsincronaRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:enviarSolicitudCancelacionAsincrono", ReplyAction="urn:enviarSolicitudCancelacionAsincronoResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        enviarSolicitudCancelacionAsincronoResponse enviarSolicitudCancelacionAsincrono(enviarSolicitudCancelacionAsincronoRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:cancelarAsincrono", ReplyAction="urn:cancelarAsincronoResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        cancelarAsincronoResponse cancelarAsincrono(cancelarAsincronoRequest request);
    }
}
