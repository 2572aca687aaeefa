namespace VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST
{
    using System.ServiceModel;
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://utilerias.timbrado.ws.cfdi.solucionfactible.com", ConfigurationName="WSSFT_UTILS_TEST.UtileriasPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface UtileriasPortType
    {
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:buscar", ReplyAction="urn:buscarResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        buscarResponse buscar(buscarRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:getTimbres", ReplyAction="urn:getTimbresResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getTimbresResponse getTimbres(getTimbresRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:agregarContrato", ReplyAction="urn:agregarContratoResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        agregarContratoResponse agregarContrato(agregarContratoRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:agregarContratoTipo", ReplyAction="urn:agregarContratoTipoResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        agregarContratoTipoResponse agregarContratoTipo(agregarContratoTipoRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:generarPDF", ReplyAction="urn:generarPDFResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        generarPDFResponse generarPDF(generarPDFRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:getEstatusCFDIBase64", ReplyAction="urn:getEstatusCFDIBase64Response")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getEstatusCFDIBase64Response getEstatusCFDIBase64(getEstatusCFDIBase64Request request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:agregarEmisor", ReplyAction="urn:agregarEmisorResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        agregarEmisorResponse agregarEmisor(agregarEmisorRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:getFecha", ReplyAction="urn:getFechaResponse")]
        getFechaResponse getFecha(getFechaRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:agregarEmisorBase64", ReplyAction="urn:agregarEmisorBase64Response")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        agregarEmisorBase64Response agregarEmisorBase64(agregarEmisorBase64Request request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:getFoliosImplementacion", ReplyAction="urn:getFoliosImplementacionResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getFoliosImplementacionResponse getFoliosImplementacion(getFoliosImplementacionRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:consultaAcuseRecepcion", ReplyAction="urn:consultaAcuseRecepcionResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        consultaAcuseRecepcionResponse consultaAcuseRecepcion(consultaAcuseRecepcionRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:getTimbresImplementacion", ReplyAction="urn:getTimbresImplementacionResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getTimbresImplementacionResponse getTimbresImplementacion(getTimbresImplementacionRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:getEstatusCFDI", ReplyAction="urn:getEstatusCFDIResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getEstatusCFDIResponse getEstatusCFDI(getEstatusCFDIRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:enviar", ReplyAction="urn:enviarResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        enviarResponse enviar(enviarRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:agregarUsuario", ReplyAction="urn:agregarUsuarioResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        agregarUsuarioResponse agregarUsuario(agregarUsuarioRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:getFoliosEmisor", ReplyAction="urn:getFoliosEmisorResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        getFoliosEmisorResponse getFoliosEmisor(getFoliosEmisorRequest request);
        
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="urn:agregarEmisorFirmaFiel", ReplyAction="urn:agregarEmisorFirmaFielResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        agregarEmisorFirmaFielResponse agregarEmisorFirmaFiel(agregarEmisorFirmaFielRequest request);
    }
}
