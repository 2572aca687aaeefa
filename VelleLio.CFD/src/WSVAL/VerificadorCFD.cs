namespace VelleLio.CFD.WSVAL {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ValidarComprobanteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ValidarComprobanteResponse", Namespace="http://tempuri.org/", Order=0)]
        public ValidarComprobanteResponseBody Body;
        
        public ValidarComprobanteResponse() {
        }
        
        public ValidarComprobanteResponse(ValidarComprobanteResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class ValidarComprobanteResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ResultadoValidacion ValidarComprobanteResult;
        
        public ValidarComprobanteResponseBody() {
        }
        
        public ValidarComprobanteResponseBody(ResultadoValidacion ValidarComprobanteResult) {
            this.ValidarComprobanteResult = ValidarComprobanteResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ValidarComprobanteUnitarioResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ValidarComprobanteUnitarioResponse", Namespace="http://tempuri.org/", Order=0)]
        public ValidarComprobanteUnitarioResponseBody Body;
        
        public ValidarComprobanteUnitarioResponse() {
        }
        
        public ValidarComprobanteUnitarioResponse(ValidarComprobanteUnitarioResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ActualizarDatosFuentesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ActualizarDatosFuentesResponse", Namespace="http://tempuri.org/", Order=0)]
        public ActualizarDatosFuentesResponseBody Body;
        
        public ActualizarDatosFuentesResponse() {
        }
        
        public ActualizarDatosFuentesResponse(ActualizarDatosFuentesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ValidationCFDSoapClient : System.ServiceModel.ClientBase<ValidationCFDSoap>, ValidationCFDSoap {
        
        public ValidationCFDSoapClient() {
        }
        
        public ValidationCFDSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ValidationCFDSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ValidationCFDSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ValidationCFDSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValidarComprobanteResponse ValidationCFDSoap.ValidarComprobante(ValidarComprobanteRequest request) {
            return base.Channel.ValidarComprobante(request);
        }
        
        public ResultadoValidacion ValidarComprobante(string usuario, string password, byte[] zipXML) {
            ValidarComprobanteRequest inValue = new ValidarComprobanteRequest();
            inValue.Body = new ValidarComprobanteRequestBody();
            inValue.Body.usuario = usuario;
            inValue.Body.password = password;
            inValue.Body.zipXML = zipXML;
            ValidarComprobanteResponse retVal = ((ValidationCFDSoap)(this)).ValidarComprobante(inValue);
            return retVal.Body.ValidarComprobanteResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValidarComprobanteUnitarioResponse ValidationCFDSoap.ValidarComprobanteUnitario(ValidarComprobanteUnitarioRequest request) {
            return base.Channel.ValidarComprobanteUnitario(request);
        }
        
        public ResultadoValidacion ValidarComprobanteUnitario(string usuario, string password, VerificadorUnitario comprobante) {
            ValidarComprobanteUnitarioRequest inValue = new ValidarComprobanteUnitarioRequest();
            inValue.Body = new ValidarComprobanteUnitarioRequestBody();
            inValue.Body.usuario = usuario;
            inValue.Body.password = password;
            inValue.Body.comprobante = comprobante;
            ValidarComprobanteUnitarioResponse retVal = ((ValidationCFDSoap)(this)).ValidarComprobanteUnitario(inValue);
            return retVal.Body.ValidarComprobanteUnitarioResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ActualizarDatosFuentesResponse ValidationCFDSoap.ActualizarDatosFuentes(ActualizarDatosFuentesRequest request) {
            return base.Channel.ActualizarDatosFuentes(request);
        }
        
        public string ActualizarDatosFuentes() {
            ActualizarDatosFuentesRequest inValue = new ActualizarDatosFuentesRequest();
            inValue.Body = new ActualizarDatosFuentesRequestBody();
            ActualizarDatosFuentesResponse retVal = ((ValidationCFDSoap)(this)).ActualizarDatosFuentes(inValue);
            return retVal.Body.ActualizarDatosFuentesResult;
        }
    }
}
