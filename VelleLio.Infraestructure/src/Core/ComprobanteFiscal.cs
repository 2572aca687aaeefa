/*
 * Flat record that joins a fiscal document's header values (type name, date, EstadoSAT, RFCs,
 * series and folio, tax amounts, total, UUID) with one concept's values (identifier, description,
 * quantity, unit, unit value, amount) in a single object. Most properties plainly wrap a private
 * field. The only computed member is CantidadUnidad, a read-only display string built from
 * Cantidad and Unidad. Nothing here checks that the tax amounts, subtotal and total agree with
 * each other.
 */
using System;
using System.Runtime.Serialization;

namespace VelleLio.Infraestructure.Core
{
    public class ComprobanteFiscal
    {
        /// <summary>
        /// Id and IdConcepto are the two stored properties that carry no DataMember attribute.
        /// </summary>
        private Int64 _id;
        private string _tipoComprobanteNombre;
        private DateTime _fecha;
        private string _estadoSAT;
        private string _emisorRFC;
        private string _clienteRFC;
        private string _clienteNombre;
        private string _serieFolio;
        /// <summary>
        /// Subtotal, the tax fields and Total are stored independently. No property adds them up or
        /// compares them.
        /// </summary>
        private decimal _subtotal;
        private decimal _iVA;
        private decimal _IEPS;
        private decimal _ISRRetenido;
        private decimal _IVARetenido;
        private decimal _impLocTrasladado;
        private decimal _impLocRetenido;
        private decimal _total;
        private string _uUID;
        private Int64 _idConcepto;
        private string _noIdentificacion;
        private string _descripcion;
        private decimal _cantidad;
        private string _unidad;
        private decimal _valorUnitario;
        private decimal _importe;

        public ComprobanteFiscal()
        { 
            
        }

        public Int64 Id { get { return _id; } set { _id = value; } }
        [DataMember]
        public string TipoComprobanteNombre { get { return _tipoComprobanteNombre; } set { _tipoComprobanteNombre = value; } }
        [DataMember]
        public DateTime Fecha { get { return _fecha; } set { _fecha = value; } }
        [DataMember]
        public string EstadoSAT { get { return _estadoSAT; } set { _estadoSAT = value; } }
        [DataMember]
        public string EmisorRFC { get { return _emisorRFC; } set { _emisorRFC = value; } }
        [DataMember]
        public string ClienteRFC { get { return _clienteRFC; } set { _clienteRFC = value; } }
        [DataMember]
        public string ClienteNombre { get { return _clienteNombre; } set { _clienteNombre = value; } }
        [DataMember]
        public string SerieFolio { get { return _serieFolio; } set { _serieFolio = value; } }
        [DataMember]
        public decimal Subtotal { get { return _subtotal; } set { _subtotal = value; } }
        [DataMember]
        public decimal IVA { get { return _iVA; } set { _iVA = value; } }
        [DataMember]
        public decimal IEPS { get { return _IEPS; } set { _IEPS = value; } }
        [DataMember]
        public decimal ISRRetenido { get { return _ISRRetenido; } set { _ISRRetenido = value; } }
        [DataMember]
        public decimal IVARetenido { get { return _IVARetenido; } set { _IVARetenido = value; } }
        [DataMember]
        public decimal ImpLocTrasladado { get { return _impLocTrasladado; } set { _impLocTrasladado = value; } }
        [DataMember]
        public decimal ImpLocRetenido { get { return _impLocRetenido; } set { _impLocRetenido = value; } }
        [DataMember]
        public decimal Total { get { return _total; } set { _total = value; } }
        [DataMember]
        public string UUID { get { return _uUID; } set { _uUID = value; } }
        public Int64 IdConcepto { get { return _idConcepto; } set { _idConcepto = value; } }
        [DataMember]
        public string NoIdentificacion { get { return _noIdentificacion; } set { _noIdentificacion = value; } }
        [DataMember]
        public string Descripcion { get { return _descripcion; } set { _descripcion = value; } }
        [DataMember]
        public decimal Cantidad { get { return _cantidad; } set { _cantidad = value; } }
        [DataMember]
        public string Unidad { get { return _unidad; } set { _unidad = value; } }

        /// <summary>
        /// Joins the formatted quantity and the unit with no separator between them. For example,
        /// Cantidad 1234.5 with Unidad "PZA" gives "1,234.5PZA".
        /// </summary>
        public string CantidadUnidad
        {
            get
            {
                // The "#,##0.######" pattern keeps at most six decimals, rounding any beyond that
                // and dropping trailing zeros, so 2.000 gives "2". Group and decimal separators
                // follow the current culture. A null Unidad formats as empty, so only the number
                // is returned.
                return string.Format("{0}{1}", Cantidad.ToString("#,##0.######"), Unidad);
            }
            // Any value assigned here is discarded; reading the property always rebuilds it from
            // Cantidad and Unidad.
            set
            {
                
            }
        }
        [DataMember]
        public decimal ValorUnitario { get { return _valorUnitario; } set { _valorUnitario = value; } }
        [DataMember]
        public decimal Importe { get { return _importe; } set { _importe = value; } }
    }
}
