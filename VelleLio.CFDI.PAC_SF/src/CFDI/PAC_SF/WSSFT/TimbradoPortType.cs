namespace VelleLio.CFDI.PAC_SF.WSSFT
{
    using System.ServiceModel;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://timbrado.ws.cfdi.solucionfactible.com", ConfigurationName="WSSFT.TimbradoPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface TimbradoPortType
    {
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:cancelar", ReplyAction="urn:cancelarResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        cancelarResponse cancelar(cancelarRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:enviarSolicitudCancelacion", ReplyAction="urn:enviarSolicitudCancelacionResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        enviarSolicitudCancelacionResponse enviarSolicitudCancelacion(enviarSolicitudCancelacionRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:timbrarBase64", ReplyAction="urn:timbrarBase64Response")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        timbrarBase64Response timbrarBase64(timbrarBase64Request request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:timbrar", ReplyAction="urn:timbrarResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        timbrarResponse timbrar(timbrarRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:cancelarBase64", ReplyAction="urn:cancelarBase64Response")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        cancelarBase64Response cancelarBase64(cancelarBase64Request request);
    }
}
