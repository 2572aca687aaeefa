namespace VelleLio.CFDI.PAC_SF.WSSFT_TEST {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TimbradoPortTypeClient : System.ServiceModel.ClientBase<TimbradoPortType>, TimbradoPortType {
        
        public TimbradoPortTypeClient() {
        }
        
        public TimbradoPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TimbradoPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TimbradoPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TimbradoPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        cancelarResponse TimbradoPortType.cancelar(cancelarRequest request) {
            return base.Channel.cancelar(request);
        }
        
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICancelacion cancelar(string usuario, string password, string[] uuids, byte[] derCertCSD, byte[] derKeyCSD, string contrasenaCSD) {
            cancelarRequest inValue = new cancelarRequest();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.uuids = uuids;
            inValue.derCertCSD = derCertCSD;
            inValue.derKeyCSD = derKeyCSD;
            inValue.contrasenaCSD = contrasenaCSD;
            cancelarResponse retVal = ((TimbradoPortType)(this)).cancelar(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        enviarSolicitudCancelacionResponse TimbradoPortType.enviarSolicitudCancelacion(enviarSolicitudCancelacionRequest request) {
            return base.Channel.enviarSolicitudCancelacion(request);
        }
        
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICancelacion enviarSolicitudCancelacion(string usuario, string password, byte[] solicitudCancelacion) {
            enviarSolicitudCancelacionRequest inValue = new enviarSolicitudCancelacionRequest();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.solicitudCancelacion = solicitudCancelacion;
            enviarSolicitudCancelacionResponse retVal = ((TimbradoPortType)(this)).enviarSolicitudCancelacion(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        timbrarBase64Response TimbradoPortType.timbrarBase64(timbrarBase64Request request) {
            return base.Channel.timbrarBase64(request);
        }
        
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICertificacion timbrarBase64(string usuario, string password, string cfdiBase64, bool zip) {
            timbrarBase64Request inValue = new timbrarBase64Request();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.cfdiBase64 = cfdiBase64;
            inValue.zip = zip;
            timbrarBase64Response retVal = ((TimbradoPortType)(this)).timbrarBase64(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        timbrarResponse TimbradoPortType.timbrar(timbrarRequest request) {
            return base.Channel.timbrar(request);
        }
        
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICertificacion timbrar(string usuario, string password, byte[] cfdi, bool zip) {
            timbrarRequest inValue = new timbrarRequest();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.cfdi = cfdi;
            inValue.zip = zip;
            timbrarResponse retVal = ((TimbradoPortType)(this)).timbrar(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        cancelarBase64Response TimbradoPortType.cancelarBase64(cancelarBase64Request request) {
            return base.Channel.cancelarBase64(request);
        }
        
        public VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST.CFDICancelacion cancelarBase64(string usuario, string password, string[] uuids, string derCertCSDBase64, string derKeyCSDBase64, string contrasenaCSD) {
            cancelarBase64Request inValue = new cancelarBase64Request();
            inValue.usuario = usuario;
            inValue.password = password;
            inValue.uuids = uuids;
            inValue.derCertCSDBase64 = derCertCSDBase64;
            inValue.derKeyCSDBase64 = derKeyCSDBase64;
            inValue.contrasenaCSD = contrasenaCSD;
            cancelarBase64Response retVal = ((TimbradoPortType)(this)).cancelarBase64(inValue);
            return retVal.@return;
        }
    }
}
