namespace VelleLio.CFD.WSVAL {
    using System.Runtime.Serialization;
    
    
    /// <summary>Kind of document the validation service found in a file.</summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="enumTipoComprobante", Namespace="http://tempuri.org/")]
    public enum enumTipoComprobante : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CFD = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CFDI = 1,
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ValidarComprobanteUnitarioRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ValidarComprobanteUnitario", Namespace="http://tempuri.org/", Order=0)]
        public VelleLio.CFD.WSVAL.ValidarComprobanteUnitarioRequestBody Body;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class ValidarComprobanteUnitarioRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string usuario;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string password;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public VelleLio.CFD.WSVAL.VerificadorUnitario comprobante;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class ValidarComprobanteUnitarioResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ResultadoValidacion ValidarComprobanteUnitarioResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ActualizarDatosFuentesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ActualizarDatosFuentes", Namespace="http://tempuri.org/", Order=0)]
        public VelleLio.CFD.WSVAL.ActualizarDatosFuentesRequestBody Body;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ActualizarDatosFuentesRequestBody {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class ActualizarDatosFuentesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ActualizarDatosFuentesResult;
    }
}
