using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace QuasaRo.Addendas.Renmeno
{
    [GeneratedCodeAttribute("Xml", "4.0.30319.18058")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://recepcionfe.cliente.example/cfd/addenda/v1")]
    [XmlRootAttribute(Namespace="http://recepcionfe.cliente.example/cfd/addenda/v1", IsNullable=false)]
    public class Factura
    {
        private FacturaMoneda _monedaField;
        
        private FacturaProveedor _proveedorField;
        
        private FacturaEntrega _entregaField;
        
        private System.Collections.Generic.List<FacturaDetalle> _detallesField;
        
        private FacturaDescuentos _descuentosField;
        
        private FacturaSubtotal _subtotalField;
        
        private System.Collections.Generic.List<FacturaTraslado> _trasladosField;
        
        private System.Collections.Generic.List<FacturaRetencion> _retencionesField;
        
        private FacturaTotal _totalField;
        
        private decimal _versionField;
        
        private FacturaTipoDocumento _tipoDocumentoField;
        
        private string _folioField;
        
        private System.DateTime _fechaField;
        
        private string _ordenCompraField;
        
        private string _referencia1Field;
        
        private string _referencia2Field;
        
        [XmlAttributeAttribute("schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string XsiSchemaLocation = "http://recepcionfe.cliente.example/cfd/addenda/v1 http://recepcionfe.cliente.example/cfd/ad" +
            "denda/v1/mabev1.xsd";

        public Factura() {
            this._totalField = new FacturaTotal();
            this._retencionesField = new System.Collections.Generic.List<FacturaRetencion>();
            this._trasladosField = new System.Collections.Generic.List<FacturaTraslado>();
            this._subtotalField = new FacturaSubtotal();
            this._descuentosField = new FacturaDescuentos();
            this._detallesField = new System.Collections.Generic.List<FacturaDetalle>();
            this._entregaField = new FacturaEntrega();
            this._proveedorField = new FacturaProveedor();
            this._monedaField = new FacturaMoneda();
            this.Version = 1.0M;
        }
        
        [XmlElementAttribute(Order=0)]
        public FacturaMoneda Moneda {
            get {
                return this._monedaField;
            }
            set {
                this._monedaField = value;
            }
        }
        
        [XmlElementAttribute(Order=1)]
        public FacturaProveedor Proveedor {
            get {
                return this._proveedorField;
            }
            set {
                this._proveedorField = value;
            }
        }
        
        [XmlElementAttribute(Order=2)]
        public FacturaEntrega Entrega {
            get {
                return this._entregaField;
            }
            set {
                this._entregaField = value;
            }
        }
        
        [XmlArrayAttribute(Order=3)]
        [XmlArrayItemAttribute("Detalle", IsNullable=false)]
        public System.Collections.Generic.List<FacturaDetalle> Detalles {
            get {
                return this._detallesField;
            }
            set {
                this._detallesField = value;
            }
        }
        
        [XmlElementAttribute(Order=4)]
        public FacturaDescuentos Descuentos {
            get {
                return this._descuentosField;
            }
            set {
                this._descuentosField = value;
            }
        }
        
        [XmlElementAttribute(Order=5)]
        public FacturaSubtotal Subtotal {
            get {
                return this._subtotalField;
            }
            set {
                this._subtotalField = value;
            }
        }
        
        [XmlArrayAttribute(Order=6)]
        [XmlArrayItemAttribute("Traslado", IsNullable=false)]
        public System.Collections.Generic.List<FacturaTraslado> Traslados {
            get {
                return this._trasladosField;
            }
            set {
                this._trasladosField = value;
            }
        }
        
        [XmlArrayAttribute(Order=7)]
        [XmlArrayItemAttribute("Retencion", IsNullable=false)]
        public System.Collections.Generic.List<FacturaRetencion> Retenciones {
            get {
                return this._retencionesField;
            }
            set {
                this._retencionesField = value;
            }
        }
        
        [XmlElementAttribute(Order=8)]
        public FacturaTotal Total {
            get {
                return this._totalField;
            }
            set {
                this._totalField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public decimal Version {
            get {
                return this._versionField;
            }
            set {
                this._versionField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public FacturaTipoDocumento TipoDocumento {
            get {
                return this._tipoDocumentoField;
            }
            set {
                this._tipoDocumentoField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Folio {
            get {
                return this._folioField;
            }
            set {
                this._folioField = value;
            }
        }
        
        [XmlAttributeAttribute(DataType="date")]
        public System.DateTime Fecha {
            get {
                return this._fechaField;
            }
            set {
                this._fechaField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string OrdenCompra {
            get {
                return this._ordenCompraField;
            }
            set {
                this._ordenCompraField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Referencia1 {
            get {
                return this._referencia1Field;
            }
            set {
                this._referencia1Field = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Referencia2 {
            get {
                return this._referencia2Field;
            }
            set {
                this._referencia2Field = value;
            }
        }
        
        private static XmlSerializer _serializer;
        
        private static XmlSerializer Serializer {
            get {
                if ((_serializer == null)) {
                    _serializer = new XmlSerializer(typeof(Factura));
                }
                return _serializer;
            }
        }
        
        public virtual string Serialize(Encoding encoding) {
            StreamReader sr = null;
            MemoryStream ms = null;
            try {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                ns.Add("renmeno", "http://recepcionfe.cliente.example/cfd/addenda/v1");
                ms = new MemoryStream();
                System.Xml.XmlWriterSettings xws = new System.Xml.XmlWriterSettings();
                xws.Encoding = encoding;
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(ms, xws);
                Serializer.Serialize(writer, this, ns);
                ms.Seek(0, SeekOrigin.Begin);
                sr = new StreamReader(ms);
                return sr.ReadToEnd();
            }
            finally {
                if ((sr != null)) {
                    sr.Dispose();
                }
                if ((ms != null)) {
                    ms.Dispose();
                }
            }
        }
        
        public virtual string Serialize() {
            return Serialize(Encoding.UTF8);
        }
        
        public static bool Deserialize(string xml, out Factura obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out Factura obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static Factura Deserialize(string xml) {
            StringReader sr = null;
            try {
                sr = new StringReader(xml);
                return ((Factura)(Serializer.Deserialize(System.Xml.XmlReader.Create(sr))));
            }
            finally {
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
        
        public virtual bool SaveToFile(string fileName, System.Text.Encoding encoding, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            return this.SaveToFile(fileName, System.Text.Encoding.UTF8, out exception);
        }
        
        public virtual void SaveToFile(string fileName) {
            this.SaveToFile(fileName, System.Text.Encoding.UTF8);
        }
        
        public virtual void SaveToFile(string fileName, System.Text.Encoding encoding) {
            StreamWriter sw = null;
            try {
                string xml = this.Serialize(encoding);
                sw = new StreamWriter(fileName, false, Encoding.UTF8);
                sw.WriteLine(xml);
                sw.Close();
            }
            finally {
                if ((sw != null)) {
                    sw.Dispose();
                }
            }
        }
        
        public static bool LoadFromFile(string fileName, System.Text.Encoding encoding, out Factura obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out Factura obj, out System.Exception exception) {
            return LoadFromFile(fileName, System.Text.Encoding.UTF8, out obj, out exception);
        }
        
        public static bool LoadFromFile(string fileName, out Factura obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static Factura LoadFromFile(string fileName) {
            return LoadFromFile(fileName, System.Text.Encoding.UTF8);
        }
        
        public static Factura LoadFromFile(string fileName, System.Text.Encoding encoding) {
            FileStream fs = null;
            StreamReader sr = null;
            try {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, encoding);
                string xml = sr.ReadToEnd();
                sr.Close();
                fs.Close();
                return Deserialize(xml);
            }
            finally {
                if ((fs != null)) {
                    fs.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
    }
    
    [GeneratedCodeAttribute("Xml", "4.0.30319.18058")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaMoneda {
        
        private FacturaMonedaTipoMoneda _tipoMonedaField;
        
        private decimal _tipoCambioField;
        
        private bool _tipoCambioFieldSpecified;
        
        private string _importeConLetraField;
        
        [XmlAttributeAttribute()]
        public FacturaMonedaTipoMoneda TipoMoneda {
            get {
                return this._tipoMonedaField;
            }
            set {
                this._tipoMonedaField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public decimal TipoCambio {
            get {
                return this._tipoCambioField;
            }
            set {
                this._tipoCambioField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool TipoCambioSpecified {
            get {
                return this._tipoCambioFieldSpecified;
            }
            set {
                this._tipoCambioFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string ImporteConLetra {
            get {
                return this._importeConLetraField;
            }
            set {
                this._importeConLetraField = value;
            }
        }
        
        private static XmlSerializer _serializer;
        
        private static XmlSerializer Serializer {
            get {
                if ((_serializer == null)) {
                    _serializer = new XmlSerializer(typeof(FacturaMoneda));
                }
                return _serializer;
            }
        }
        
        public virtual string Serialize(Encoding encoding) {
            StreamReader sr = null;
            MemoryStream ms = null;
            try {
                ms = new MemoryStream();
                System.Xml.XmlWriterSettings xws = new System.Xml.XmlWriterSettings();
                xws.Encoding = encoding;
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(ms, xws);
                Serializer.Serialize(writer, this);
                ms.Seek(0, SeekOrigin.Begin);
                sr = new StreamReader(ms);
                return sr.ReadToEnd();
            }
            finally {
                if ((sr != null)) {
                    sr.Dispose();
                }
                if ((ms != null)) {
                    ms.Dispose();
                }
            }
        }
        
        public virtual string Serialize() {
            return Serialize(Encoding.UTF8);
        }
        
        public static bool Deserialize(string xml, out FacturaMoneda obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out FacturaMoneda obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static FacturaMoneda Deserialize(string xml) {
            StringReader sr = null;
            try {
                sr = new StringReader(xml);
                return ((FacturaMoneda)(Serializer.Deserialize(System.Xml.XmlReader.Create(sr))));
            }
            finally {
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
        
        public virtual bool SaveToFile(string fileName, System.Text.Encoding encoding, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            return this.SaveToFile(fileName, System.Text.Encoding.UTF8, out exception);
        }
        
        public virtual void SaveToFile(string fileName) {
            this.SaveToFile(fileName, System.Text.Encoding.UTF8);
        }
        
        public virtual void SaveToFile(string fileName, System.Text.Encoding encoding) {
            StreamWriter sw = null;
            try {
                string xml = this.Serialize(encoding);
                sw = new StreamWriter(fileName, false, Encoding.UTF8);
                sw.WriteLine(xml);
                sw.Close();
            }
            finally {
                if ((sw != null)) {
                    sw.Dispose();
                }
            }
        }
        
        public static bool LoadFromFile(string fileName, System.Text.Encoding encoding, out FacturaMoneda obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out FacturaMoneda obj, out System.Exception exception) {
            return LoadFromFile(fileName, System.Text.Encoding.UTF8, out obj, out exception);
        }
        
        public static bool LoadFromFile(string fileName, out FacturaMoneda obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static FacturaMoneda LoadFromFile(string fileName) {
            return LoadFromFile(fileName, System.Text.Encoding.UTF8);
        }
        
        public static FacturaMoneda LoadFromFile(string fileName, System.Text.Encoding encoding) {
            FileStream fs = null;
            StreamReader sr = null;
            try {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, encoding);
                string xml = sr.ReadToEnd();
                sr.Close();
                fs.Close();
                return Deserialize(xml);
            }
            finally {
                if ((fs != null)) {
                    fs.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
    }
    
    [GeneratedCodeAttribute("Xml", "4.0.30319.18058")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaProveedor {
        
        private string _codigoField;
        
        [XmlAttributeAttribute()]
        public string Codigo {
            get {
                return this._codigoField;
            }
            set {
                this._codigoField = value;
            }
        }
        
        private static XmlSerializer _serializer;
        
        private static XmlSerializer Serializer {
            get {
                if ((_serializer == null)) {
                    _serializer = new XmlSerializer(typeof(FacturaProveedor));
                }
                return _serializer;
            }
        }
        
        public virtual string Serialize(Encoding encoding) {
            StreamReader sr = null;
            MemoryStream ms = null;
            try {
                ms = new MemoryStream();
                System.Xml.XmlWriterSettings xws = new System.Xml.XmlWriterSettings();
                xws.Encoding = encoding;
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(ms, xws);
                Serializer.Serialize(writer, this);
                ms.Seek(0, SeekOrigin.Begin);
                sr = new StreamReader(ms);
                return sr.ReadToEnd();
            }
            finally {
                if ((sr != null)) {
                    sr.Dispose();
                }
                if ((ms != null)) {
                    ms.Dispose();
                }
            }
        }
        
        public virtual string Serialize() {
            return Serialize(Encoding.UTF8);
        }
        
        public static bool Deserialize(string xml, out FacturaProveedor obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out FacturaProveedor obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static FacturaProveedor Deserialize(string xml) {
            StringReader sr = null;
            try {
                sr = new StringReader(xml);
                return ((FacturaProveedor)(Serializer.Deserialize(System.Xml.XmlReader.Create(sr))));
            }
            finally {
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
        
        public virtual bool SaveToFile(string fileName, System.Text.Encoding encoding, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            return this.SaveToFile(fileName, System.Text.Encoding.UTF8, out exception);
        }
        
        public virtual void SaveToFile(string fileName) {
            this.SaveToFile(fileName, System.Text.Encoding.UTF8);
        }
        
        public virtual void SaveToFile(string fileName, System.Text.Encoding encoding) {
            StreamWriter sw = null;
            try {
                string xml = this.Serialize(encoding);
                sw = new StreamWriter(fileName, false, Encoding.UTF8);
                sw.WriteLine(xml);
                sw.Close();
            }
            finally {
                if ((sw != null)) {
                    sw.Dispose();
                }
            }
        }
        
        public static bool LoadFromFile(string fileName, System.Text.Encoding encoding, out FacturaProveedor obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out FacturaProveedor obj, out System.Exception exception) {
            return LoadFromFile(fileName, System.Text.Encoding.UTF8, out obj, out exception);
        }
        
        public static bool LoadFromFile(string fileName, out FacturaProveedor obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static FacturaProveedor LoadFromFile(string fileName) {
            return LoadFromFile(fileName, System.Text.Encoding.UTF8);
        }
        
        public static FacturaProveedor LoadFromFile(string fileName, System.Text.Encoding encoding) {
            FileStream fs = null;
            StreamReader sr = null;
            try {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, encoding);
                string xml = sr.ReadToEnd();
                sr.Close();
                fs.Close();
                return Deserialize(xml);
            }
            finally {
                if ((fs != null)) {
                    fs.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
    }
}
