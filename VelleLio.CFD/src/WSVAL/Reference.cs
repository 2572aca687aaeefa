namespace VelleLio.CFD.WSVAL {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResultadoValidacion", Namespace="http://tempuri.org/")]
    [System.SerializableAttribute()]
    public class ResultadoValidacion : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int EstatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MensajeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VelleLio.CFD.WSVAL.ResultadoValicacionXML[] ResultadosCFDsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VelleLio.CFD.WSVAL.ResultadoValicacionXML[] ResultadosCFDIsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private VelleLio.CFD.WSVAL.ResultadoValicacionXML[] ResultadosErrorField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int Estatus {
            get {
                return this.EstatusField;
            }
            set {
                if ((this.EstatusField.Equals(value) != true)) {
                    this.EstatusField = value;
                    this.RaisePropertyChanged("Estatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Mensaje {
            get {
                return this.MensajeField;
            }
            set {
                if ((object.ReferenceEquals(this.MensajeField, value) != true)) {
                    this.MensajeField = value;
                    this.RaisePropertyChanged("Mensaje");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public VelleLio.CFD.WSVAL.ResultadoValicacionXML[] ResultadosCFDs {
            get {
                return this.ResultadosCFDsField;
            }
            set {
                if ((object.ReferenceEquals(this.ResultadosCFDsField, value) != true)) {
                    this.ResultadosCFDsField = value;
                    this.RaisePropertyChanged("ResultadosCFDs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public VelleLio.CFD.WSVAL.ResultadoValicacionXML[] ResultadosCFDIs {
            get {
                return this.ResultadosCFDIsField;
            }
            set {
                if ((object.ReferenceEquals(this.ResultadosCFDIsField, value) != true)) {
                    this.ResultadosCFDIsField = value;
                    this.RaisePropertyChanged("ResultadosCFDIs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public VelleLio.CFD.WSVAL.ResultadoValicacionXML[] ResultadosError {
            get {
                return this.ResultadosErrorField;
            }
            set {
                if ((object.ReferenceEquals(this.ResultadosErrorField, value) != true)) {
                    this.ResultadosErrorField = value;
                    this.RaisePropertyChanged("ResultadosError");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResultadoValicacionXML", Namespace="http://tempuri.org/")]
    [System.SerializableAttribute()]
    public class ResultadoValicacionXML : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NombreArchivoField;
        
        private bool SerieFolioField;
        
        private bool NoAnioAprobacionField;
        
        private bool NoCertificadoField;
        
        private bool FechaEmisionCertificadoField;
        
        private bool SchemaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EstatusCertificadoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SchemaMessageField;
        
        private VelleLio.CFD.WSVAL.enumTipoComprobante TipoComprobanteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RFCEmisorField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string NombreArchivo {
            get {
                return this.NombreArchivoField;
            }
            set {
                if ((object.ReferenceEquals(this.NombreArchivoField, value) != true)) {
                    this.NombreArchivoField = value;
                    this.RaisePropertyChanged("NombreArchivo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool SerieFolio {
            get {
                return this.SerieFolioField;
            }
            set {
                if ((this.SerieFolioField.Equals(value) != true)) {
                    this.SerieFolioField = value;
                    this.RaisePropertyChanged("SerieFolio");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public bool NoAnioAprobacion {
            get {
                return this.NoAnioAprobacionField;
            }
            set {
                if ((this.NoAnioAprobacionField.Equals(value) != true)) {
                    this.NoAnioAprobacionField = value;
                    this.RaisePropertyChanged("NoAnioAprobacion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool NoCertificado {
            get {
                return this.NoCertificadoField;
            }
            set {
                if ((this.NoCertificadoField.Equals(value) != true)) {
                    this.NoCertificadoField = value;
                    this.RaisePropertyChanged("NoCertificado");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool FechaEmisionCertificado {
            get {
                return this.FechaEmisionCertificadoField;
            }
            set {
                if ((this.FechaEmisionCertificadoField.Equals(value) != true)) {
                    this.FechaEmisionCertificadoField = value;
                    this.RaisePropertyChanged("FechaEmisionCertificado");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool Schema {
            get {
                return this.SchemaField;
            }
            set {
                if ((this.SchemaField.Equals(value) != true)) {
                    this.SchemaField = value;
                    this.RaisePropertyChanged("Schema");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string EstatusCertificado {
            get {
                return this.EstatusCertificadoField;
            }
            set {
                if ((object.ReferenceEquals(this.EstatusCertificadoField, value) != true)) {
                    this.EstatusCertificadoField = value;
                    this.RaisePropertyChanged("EstatusCertificado");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string SchemaMessage {
            get {
                return this.SchemaMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.SchemaMessageField, value) != true)) {
                    this.SchemaMessageField = value;
                    this.RaisePropertyChanged("SchemaMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public VelleLio.CFD.WSVAL.enumTipoComprobante TipoComprobante {
            get {
                return this.TipoComprobanteField;
            }
            set {
                if ((this.TipoComprobanteField.Equals(value) != true)) {
                    this.TipoComprobanteField = value;
                    this.RaisePropertyChanged("TipoComprobante");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string RFCEmisor {
            get {
                return this.RFCEmisorField;
            }
            set {
                if ((object.ReferenceEquals(this.RFCEmisorField, value) != true)) {
                    this.RFCEmisorField = value;
                    this.RaisePropertyChanged("RFCEmisor");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VerificadorUnitario", Namespace="http://tempuri.org/")]
    [System.SerializableAttribute()]
    public class VerificadorUnitario : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RFCEmisorField;
        
        private System.DateTime FechaEmisionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SerieField;
        
        private long FolioField;
        
        private long NoAprobacionField;
        
        private int AnioAprobacionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NoCertificadoField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string RFCEmisor {
            get {
                return this.RFCEmisorField;
            }
            set {
                if ((object.ReferenceEquals(this.RFCEmisorField, value) != true)) {
                    this.RFCEmisorField = value;
                    this.RaisePropertyChanged("RFCEmisor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public System.DateTime FechaEmision {
            get {
                return this.FechaEmisionField;
            }
            set {
                if ((this.FechaEmisionField.Equals(value) != true)) {
                    this.FechaEmisionField = value;
                    this.RaisePropertyChanged("FechaEmision");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Serie {
            get {
                return this.SerieField;
            }
            set {
                if ((object.ReferenceEquals(this.SerieField, value) != true)) {
                    this.SerieField = value;
                    this.RaisePropertyChanged("Serie");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public long Folio {
            get {
                return this.FolioField;
            }
            set {
                if ((this.FolioField.Equals(value) != true)) {
                    this.FolioField = value;
                    this.RaisePropertyChanged("Folio");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public long NoAprobacion {
            get {
                return this.NoAprobacionField;
            }
            set {
                if ((this.NoAprobacionField.Equals(value) != true)) {
                    this.NoAprobacionField = value;
                    this.RaisePropertyChanged("NoAprobacion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public int AnioAprobacion {
            get {
                return this.AnioAprobacionField;
            }
            set {
                if ((this.AnioAprobacionField.Equals(value) != true)) {
                    this.AnioAprobacionField = value;
                    this.RaisePropertyChanged("AnioAprobacion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string NoCertificado {
            get {
                return this.NoCertificadoField;
            }
            set {
                if ((object.ReferenceEquals(this.NoCertificadoField, value) != true)) {
                    this.NoCertificadoField = value;
                    this.RaisePropertyChanged("NoCertificado");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace VelleLio.CFD.WSVAL {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class ValidarComprobanteRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ValidarComprobante", Namespace="http://tempuri.org/", Order=0)]
        public VelleLio.CFD.WSVAL.ValidarComprobanteRequestBody Body;
        
        public ValidarComprobanteRequest() {
        }
        
        public ValidarComprobanteRequest(VelleLio.CFD.WSVAL.ValidarComprobanteRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class ValidarComprobanteRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string usuario;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string password;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public byte[] zipXML;
        
        public ValidarComprobanteRequestBody() {
        }
        
        public ValidarComprobanteRequestBody(string usuario, string password, byte[] zipXML) {
            this.usuario = usuario;
            this.password = password;
            this.zipXML = zipXML;
        }
    }
}
