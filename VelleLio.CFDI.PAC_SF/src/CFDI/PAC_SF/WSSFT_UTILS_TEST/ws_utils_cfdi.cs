namespace VelleLio.CFDI.PAC_SF.WSSFT_UTILS_TEST {
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class ParametrosBuscar : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<bool> canceladaField;
        
        private bool canceladaFieldSpecified;
        
        private string emisorNombreField;
        
        private string emisorRFCField;
        
        private System.Nullable<System.DateTime> fechaEmisionFinField;
        
        private bool fechaEmisionFinFieldSpecified;
        
        private System.Nullable<System.DateTime> fechaEmisionInicioField;
        
        private bool fechaEmisionInicioFieldSpecified;
        
        private System.Nullable<System.DateTime> fechaTimbradoFinField;
        
        private bool fechaTimbradoFinFieldSpecified;
        
        private System.Nullable<System.DateTime> fechaTimbradoInicioField;
        
        private bool fechaTimbradoInicioFieldSpecified;
        
        private string folioField;
        
        private int limitField;
        
        private bool limitFieldSpecified;
        
        private int offsetField;
        
        private bool offsetFieldSpecified;
        
        private string receptorNombreField;
        
        private string receptorRFCField;
        
        private string serieField;
        
        private string uuidField;

        private event System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<bool> cancelada {
            get {
                return this.canceladaField;
            }
            set {
                this.canceladaField = value;
                this.RaisePropertyChanged("cancelada");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool canceladaSpecified {
            get {
                return this.canceladaFieldSpecified;
            }
            set {
                this.canceladaFieldSpecified = value;
                this.RaisePropertyChanged("canceladaSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string emisorNombre {
            get {
                return this.emisorNombreField;
            }
            set {
                this.emisorNombreField = value;
                this.RaisePropertyChanged("emisorNombre");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string emisorRFC {
            get {
                return this.emisorRFCField;
            }
            set {
                this.emisorRFCField = value;
                this.RaisePropertyChanged("emisorRFC");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<System.DateTime> fechaEmisionFin {
            get {
                return this.fechaEmisionFinField;
            }
            set {
                this.fechaEmisionFinField = value;
                this.RaisePropertyChanged("fechaEmisionFin");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fechaEmisionFinSpecified {
            get {
                return this.fechaEmisionFinFieldSpecified;
            }
            set {
                this.fechaEmisionFinFieldSpecified = value;
                this.RaisePropertyChanged("fechaEmisionFinSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<System.DateTime> fechaEmisionInicio {
            get {
                return this.fechaEmisionInicioField;
            }
            set {
                this.fechaEmisionInicioField = value;
                this.RaisePropertyChanged("fechaEmisionInicio");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fechaEmisionInicioSpecified {
            get {
                return this.fechaEmisionInicioFieldSpecified;
            }
            set {
                this.fechaEmisionInicioFieldSpecified = value;
                this.RaisePropertyChanged("fechaEmisionInicioSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<System.DateTime> fechaTimbradoFin {
            get {
                return this.fechaTimbradoFinField;
            }
            set {
                this.fechaTimbradoFinField = value;
                this.RaisePropertyChanged("fechaTimbradoFin");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fechaTimbradoFinSpecified {
            get {
                return this.fechaTimbradoFinFieldSpecified;
            }
            set {
                this.fechaTimbradoFinFieldSpecified = value;
                this.RaisePropertyChanged("fechaTimbradoFinSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public System.Nullable<System.DateTime> fechaTimbradoInicio {
            get {
                return this.fechaTimbradoInicioField;
            }
            set {
                this.fechaTimbradoInicioField = value;
                this.RaisePropertyChanged("fechaTimbradoInicio");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fechaTimbradoInicioSpecified {
            get {
                return this.fechaTimbradoInicioFieldSpecified;
            }
            set {
                this.fechaTimbradoInicioFieldSpecified = value;
                this.RaisePropertyChanged("fechaTimbradoInicioSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string folio {
            get {
                return this.folioField;
            }
            set {
                this.folioField = value;
                this.RaisePropertyChanged("folio");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public int limit {
            get {
                return this.limitField;
            }
            set {
                this.limitField = value;
                this.RaisePropertyChanged("limit");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool limitSpecified {
            get {
                return this.limitFieldSpecified;
            }
            set {
                this.limitFieldSpecified = value;
                this.RaisePropertyChanged("limitSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
                this.RaisePropertyChanged("offset");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool offsetSpecified {
            get {
                return this.offsetFieldSpecified;
            }
            set {
                this.offsetFieldSpecified = value;
                this.RaisePropertyChanged("offsetSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public string receptorNombre {
            get {
                return this.receptorNombreField;
            }
            set {
                this.receptorNombreField = value;
                this.RaisePropertyChanged("receptorNombre");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public string receptorRFC {
            get {
                return this.receptorRFCField;
            }
            set {
                this.receptorRFCField = value;
                this.RaisePropertyChanged("receptorRFC");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public string serie {
            get {
                return this.serieField;
            }
            set {
                this.serieField = value;
                this.RaisePropertyChanged("serie");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                this.uuidField = value;
                this.RaisePropertyChanged("uuid");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class DireccionFiscal : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string calleField;
        
        private string ciudadField;
        
        private string codigoPostalField;
        
        private string coloniaField;
        
        private string estadoField;
        
        private string noExtField;
        
        private string noIntField;
        
        private string paisField;

        private event System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string calle {
            get {
                return this.calleField;
            }
            set {
                this.calleField = value;
                this.RaisePropertyChanged("calle");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string ciudad {
            get {
                return this.ciudadField;
            }
            set {
                this.ciudadField = value;
                this.RaisePropertyChanged("ciudad");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string codigoPostal {
            get {
                return this.codigoPostalField;
            }
            set {
                this.codigoPostalField = value;
                this.RaisePropertyChanged("codigoPostal");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string colonia {
            get {
                return this.coloniaField;
            }
            set {
                this.coloniaField = value;
                this.RaisePropertyChanged("colonia");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string estado {
            get {
                return this.estadoField;
            }
            set {
                this.estadoField = value;
                this.RaisePropertyChanged("estado");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public string noExt {
            get {
                return this.noExtField;
            }
            set {
                this.noExtField = value;
                this.RaisePropertyChanged("noExt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public string noInt {
            get {
                return this.noIntField;
            }
            set {
                this.noIntField = value;
                this.RaisePropertyChanged("noInt");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string pais {
            get {
                return this.paisField;
            }
            set {
                this.paisField = value;
                this.RaisePropertyChanged("pais");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class Emisor : object, System.ComponentModel.INotifyPropertyChanged {
        
        private DireccionFiscal domicilioFiscalField;
        
        private string emailField;
        
        private string nombreComercialField;
        
        private string razonSocialField;
        
        private string rfcField;

        private event System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public DireccionFiscal domicilioFiscal {
            get {
                return this.domicilioFiscalField;
            }
            set {
                this.domicilioFiscalField = value;
                this.RaisePropertyChanged("domicilioFiscal");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
                this.RaisePropertyChanged("email");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string nombreComercial {
            get {
                return this.nombreComercialField;
            }
            set {
                this.nombreComercialField = value;
                this.RaisePropertyChanged("nombreComercial");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string razonSocial {
            get {
                return this.razonSocialField;
            }
            set {
                this.razonSocialField = value;
                this.RaisePropertyChanged("razonSocial");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string rfc {
            get {
                return this.rfcField;
            }
            set {
                this.rfcField = value;
                this.RaisePropertyChanged("rfc");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class ResponseEnvio : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string mensajeField;
        
        private int statusField;
        
        private bool statusFieldSpecified;

        private event System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                this.mensajeField = value;
                this.RaisePropertyChanged("mensaje");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                this.statusFieldSpecified = value;
                this.RaisePropertyChanged("statusSpecified");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd")]
    public class AcuseRecepcion : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string certificateField;
        
        private string digestField;
        
        private System.Nullable<System.DateTime> fechaRecepcionField;
        
        private bool fechaRecepcionFieldSpecified;
        
        private string mensajeField;
        
        private string signatureField;
        
        private int statusField;
        
        private bool statusFieldSpecified;
        
        private string uuidField;

        private event System.ComponentModel.PropertyChangedEventHandler PropertyChangedField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string certificate {
            get {
                return this.certificateField;
            }
            set {
                this.certificateField = value;
                this.RaisePropertyChanged("certificate");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string digest {
            get {
                return this.digestField;
            }
            set {
                this.digestField = value;
                this.RaisePropertyChanged("digest");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<System.DateTime> fechaRecepcion {
            get {
                return this.fechaRecepcionField;
            }
            set {
                this.fechaRecepcionField = value;
                this.RaisePropertyChanged("fechaRecepcion");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fechaRecepcionSpecified {
            get {
                return this.fechaRecepcionFieldSpecified;
            }
            set {
                this.fechaRecepcionFieldSpecified = value;
                this.RaisePropertyChanged("fechaRecepcionSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string mensaje {
            get {
                return this.mensajeField;
            }
            set {
                this.mensajeField = value;
                this.RaisePropertyChanged("mensaje");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string signature {
            get {
                return this.signatureField;
            }
            set {
                this.signatureField = value;
                this.RaisePropertyChanged("signature");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                this.statusFieldSpecified = value;
                this.RaisePropertyChanged("statusSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public string uuid {
            get {
                return this.uuidField;
            }
            set {
                this.uuidField = value;
                this.RaisePropertyChanged("uuid");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                do {
                    propertyChanged = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler2 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.PropertyChangedField, handler2, propertyChanged);
                }
                while ((object.ReferenceEquals(handler, propertyChanged) != true));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
