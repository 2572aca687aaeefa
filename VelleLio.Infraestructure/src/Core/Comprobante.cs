/*
 * Defines the entities used when importing vouchers: ComprobanteImportacion carries one voucher's
 * header, amounts, taxes, receiver and line detail as a data contract, and
 * ListaComprobanteImportacion collects them in an observable collection. ComprobanteCanceladoCFDI
 * and Catalogo are plain classes with no serialization attributes. Every member stores a value
 * with no validation or calculation, so amounts and dates hold exactly what callers assign.
 * ComprobanteImportacion's constructor is the only code that sets anything on its own, giving each
 * new voucher an empty detail list and an empty receiver.
 */
using System;
using System.Runtime.Serialization;

namespace VelleLio.Infraestructure.Core
{
    /// <summary>
    /// Data Contract para serailizar la entidad.
    /// </summary>
    [DataContract]
    public class ComprobanteImportacion
    {

        #region Variables Privadas

        /// <summary>
        /// Defaults to false, so a newly built voucher starts unselected until a caller sets
        /// Seleccion.
        /// </summary>
        private bool _seleccion;
        private string _serie;
        /// <summary>
        /// Held as a long, so folio numbers beyond the int range fit; ComprobanteCanceladoCFDI uses
        /// the same type for its Folio.
        /// </summary>
        private long _folio;
        /// <summary>
        /// A DateTime value type: if it is never assigned it stays DateTime.MinValue rather than
        /// null, unlike _fechaCancelacion.
        /// </summary>
        private DateTime _fecha;
        private string _formaPago;
        private string _condiciones;
        /// <summary>
        /// Subtotal, discount and total are independent stored decimals; nothing here derives Total
        /// from Subtotal minus Descuento or from the tax totals, so keeping them consistent is up
        /// to whoever fills the object.
        /// </summary>
        private decimal _subtotal;
        private decimal _descuento;
        /// <summary>
        /// Free text stored beside Descuento, with no check that a reason is present when a
        /// discount is set.
        /// </summary>
        private string _motivoDescuento;
        private decimal _total;
        private string _metodoPago;
        /// <summary>
        /// These plain integers default to 0 when the voucher is created, so 0 is what an
        /// unassigned Empresa, Sucursal or Documento reads as.
        /// </summary>
        private int _empresa;
        private int _sucursal;
        private int _documento;
        private string _tipo;
        /// <summary>
        /// Set to a new ReceptorImportacion by the constructor, so it is non-null on instances
        /// created with new.
        /// </summary>
        private ReceptorImportacion _receptor;
        private decimal _totalIsrRetenido;
        private decimal _totalIvaRetenido;
        private decimal _totalIvaTrasladado;
        private decimal _totalIEPS;
        /// <summary>
        /// Rates and tax totals are separate fields; this class never applies a rate to any amount.
        /// </summary>
        private decimal _tasaIVA;
        private decimal _tasaIEPS;
        /// <summary>
        /// Nullable, so a voucher with no cancellation date assigned reads null here instead of a
        /// default date.
        /// </summary>
        private DateTime? _fechaCancelacion;
        private string _accion;
        /// <summary>
        /// Like _receptor, filled with an empty list by the constructor.
        /// </summary>
        private ListaArticuloServicioImportacion _detalle;
        private string _descripcionValidacion;
        private string _titulo;
        private string _numeroCuenta;
        private string _campoUno;
        private string _campoDos;

        #endregion


        #region Propiedades públicas

        #region Propiedad CampoDos

        /// <summary>
        /// Every property of ComprobanteImportacion carries DataMember, so all of them, including
        /// the nested Detalle and Receptor objects, are included when the voucher is serialized as
        /// a data contract.
        /// </summary>
        [DataMember]
        public string CampoDos
        {
            set { _campoDos = value; }
            get { return _campoDos; }
        }

        #endregion

        #region Propiedad CampoUno

        [DataMember]
        public string CampoUno
        {
            set { _campoUno = value; }
            get { return _campoUno; }
        }

        #endregion

        #region Propiedad Titulo

        /// <summary>
        /// Titulo o concepto del documento
        /// </summary>
        [DataMember]
        public string Titulo
        {
            set { _titulo = value; }
            get { return _titulo; }
        }

        #endregion

        #region Propiedad Detalle

        [DataMember]
        public ListaArticuloServicioImportacion Detalle
        {
            // Assigning null replaces the list the constructor created; nothing in this class
            // recreates it.
            set { _detalle = value; }
            get { return _detalle; }
        }

        #endregion

        #region Propiedad Accion

        [DataMember]
        public string Accion
        {
            set { _accion = value; }
            get { return _accion; }
        }

        #endregion

        #region Propiedad FechaCancelacion

        [DataMember]
        public DateTime? FechaCancelacion
        {
            get { return _fechaCancelacion; }
            set { _fechaCancelacion = value; }
        }

        #endregion

        #region Propiedad TasaIEPS

        [DataMember]
        public decimal TasaIEPS
        {
            set { _tasaIEPS = value; }
            get { return _tasaIEPS; }
        }

        #endregion

        #region Propiedad TasaIVA

        [DataMember]
        public decimal TasaIVA
        {
            set { _tasaIVA = value; }
            get { return _tasaIVA; }
        }

        #endregion

        #region Propiedad TotalIEPS

        [DataMember]
        public decimal TotalIEPS
        {
            set { _totalIEPS = value; }
            get { return _totalIEPS; }
        }

        #endregion

        #region Propiedad TotalIvaRetenido

        [DataMember]
        public decimal TotalIvaRetenido
        {
            set { _totalIvaRetenido = value; }
            get { return _totalIvaRetenido; }
        }

        #endregion

        #region Propiedad TotalIvaTrasladado

        [DataMember]
        public decimal TotalIvaTrasladado
        {
            set { _totalIvaTrasladado = value; }
            get { return _totalIvaTrasladado; }
        }

        #endregion

        #region Propiedad TotalIsrRetenido

        [DataMember]
        public decimal TotalIsrRetenido
        {
            set { _totalIsrRetenido = value; }
            get { return _totalIsrRetenido; }
        }

        #endregion

        #region Propiedad Receptor

        [DataMember]
        public ReceptorImportacion Receptor
        {
            set { _receptor = value; }
            get { return _receptor; }
        }
        #endregion

        #region Propiedad Tipo

        [DataMember]
        public string Tipo
        {
            set { _tipo = value; }
            get { return _tipo; }
        }

        #endregion

        #region Propiedad Documento

        [DataMember]
        public int Documento
        {
            set { _documento = value; }
            get { return _documento; }
        }

        #endregion

        #region Propiedad Sucursal

        [DataMember]
        public int Sucursal
        {
            set { _sucursal = value; }
            get { return _sucursal; }
        }

        #endregion


        #region Propiedad Empresa

        [DataMember]
        public int Empresa
        {
            set { _empresa = value; }
            get { return _empresa; }
        }

        #endregion

        #region Propiedad MetodoPago
        /// <summary>
        /// Método de Pago
        /// </summary>
        [DataMember]
        public string MetodoPago
        {
            set { _metodoPago = value; }
            get { return _metodoPago; }
        }

        #endregion

        #region Propiedad Total
        /// <summary>
        /// Propiedad TOTAL
        /// </summary>
        [DataMember]
        public decimal Total
        {
            get { return _total; }
            set { _total = value; }
        }
        #endregion

        #region Propiedad MotivoDescuento
        /// <summary>
        /// Motivo del descuento
        /// </summary>
        [DataMember]
        public string MotivoDescuento
        {
            get { return _motivoDescuento; }
            set { _motivoDescuento = value; }
        }
        #endregion

        #region Propiedad Descuento
        /// <summary>
        /// Total del Descuento
        /// </summary>
        [DataMember]
        public decimal Descuento
        {
            get { return _descuento; }
            set { _descuento = value; }
        }
        #endregion

        #region Propiedad SubTotal
        /// <summary>
        /// Propiedad SUBTOTAL
        /// </summary>
        [DataMember]
        public decimal Subtotal
        {
            get { return _subtotal; }
            set { _subtotal = value; }
        }
        #endregion

        #region Propiedad Condiciones
        /// <summary>
        /// Condiciones de la factura
        /// </summary>
        [DataMember]
        public string Condiciones
        {
            get { return _condiciones; }
            set { _condiciones = value; }
        }
        #endregion

        #region Propiedad FormaPago
        /// <summary>
        /// Propiedad FORMA DE PAGO
        /// </summary>
        [DataMember]
        public string FormaPago
        {
            get { return _formaPago; }
            set { _formaPago = value; }
        }
        #endregion

        #region Propiedad Fecha
        /// <summary>
        /// Propiedad FECHA
        /// </summary>
        [DataMember]
        public DateTime Fecha
        {
            get { return _fecha; }
            set { _fecha = value; }
        }
        #endregion

        #region Propiedad Folio
        /// <summary>
        /// Propiedad FOLIO
        /// </summary>
        [DataMember]
        public long Folio
        {
            get { return _folio; }
            set { _folio = value; }
        }
        #endregion

        #region Propiedad Serie
        /// <summary>
        /// Propiedad SERIE
        /// </summary>
        [DataMember]
        public string Serie
        {
            get { return _serie; }
            set { _serie = value; }
        }
        #endregion

        #region Propiedad Seleccion

        /// <summary>
        /// Propiedad Seleccion
        /// </summary>
        [DataMember]
        public bool Seleccion
        {
            get { return _seleccion; }
            set { _seleccion = value; }
        }
        #endregion

        #region Propiedad DescripcionValidacion

        /// <summary>
        /// Propiedad Descripcion Validacion
        /// </summary>
        [DataMember]
        public string DescripcionValidacion
        {
            get { return _descripcionValidacion; }
            set { _descripcionValidacion = value; }
        }
        #endregion

        #region Propiedad NumeroCuenta

        /// <summary>
        /// Propiedad NúmeroCuenta
        /// </summary>
        [DataMember]
        public string NumeroCuenta
        {
            get { return _numeroCuenta; }
            set { _numeroCuenta = value; }
        }

        #endregion

        #endregion


        #region Métodos Constructores
        /// <summary>
        /// DataContractSerializer does not call this constructor when deserializing, so on a
        /// deserialized voucher Detalle and Receptor hold whatever the serialized data provides.
        /// </summary>
        public ComprobanteImportacion()
        {
            // Goes through the property setters, which simply store the new objects in _detalle
            // and _receptor.
            this.Detalle = new ListaArticuloServicioImportacion();
            this.Receptor = new ReceptorImportacion();
        }
        #endregion

    }

    /// <summary>
    /// Adds no members; as an ObservableCollection it raises CollectionChanged whenever vouchers
    /// are added, removed or replaced, or the list is cleared.
    /// </summary>
    public class ListaComprobanteImportacion : System.Collections.ObjectModel.ObservableCollection<ComprobanteImportacion>
    {
    }

     /// <summary>
     /// Record of a cancelled voucher with no DataContract or DataMember attributes; its
     /// FechaCancelacion is a non-nullable DateTime, so an unset value reads DateTime.MinValue
     /// instead of null.
     /// </summary>
     public class ComprobanteCanceladoCFDI
        {
            private long _id;
            /// <summary>
            /// RFC strings are kept exactly as given, without any format check.
            /// </summary>
            private string _rfcEmisor;
            private string _serie;
            private long _folio;
            private DateTime _fechaCancelacion;
            private string _rfcReceptor;
            private decimal _total;
            private string _mensajeCancelacion;
            /// <summary>
            /// Holds the XML as a plain string; this class neither parses nor checks it.
            /// </summary>
            private string _XML;

            public long Id
            {
                get { return _id; }
                set { _id = value; }
            }
            public string RfcEmisor
            {
                get { return _rfcEmisor; }
                set { _rfcEmisor = value; }
            }
            public string Serie
            {
                get { return _serie; }
                set { _serie = value; }
            }
            public long Folio
            {
                get { return _folio; }
                set { _folio = value; }
            }
            public DateTime FechaCancelacion
            {
                get { return _fechaCancelacion; }
                set { _fechaCancelacion = value; }
            }
            public string RfcReceptor
            {
                get { return _rfcReceptor; }
                set { _rfcReceptor = value; }
            }
            public decimal Total
            {
                get { return _total; }
                set { _total = value; }
            }
            public string MensajeCancelacion
            {
                get { return _mensajeCancelacion; }
                set { _mensajeCancelacion = value; }
            }
            public string XML
            {
                get { return _XML; }
                set { _XML = value; }
            }
        }



    /// <summary>
    /// Carries only a name, which stays null until Nombre is assigned.
    /// </summary>
    public class Catalogo
    {
        private string _nombre;
        public string Nombre
        {
                set { _nombre = value; }
                get { return _nombre; }
        }
    }
}
