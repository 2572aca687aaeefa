/*
 * Describes one delivery-note record as a set of text fields that XmlSerializer maps to XML. Id
 * and RowOrder become attributes of the root, ClaveRemision and FolioNotaEntrada get explicit
 * element names, and every other public property becomes a child element named after the property
 * itself, in declaration order. Amounts, counts and dates are all strings, so they are written
 * exactly as assigned, with no number or date formatting and no check that totals add up.
 * Properties left null are omitted when serialized.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Soriana
{
    /// <summary>
    /// The root element name comes from the string in XmlRoot, not from the class name.
    /// </summary>
    [Serializable]
    [XmlRoot("The (DI)_REMISION")]
    public class Remision
    {
        private string _id;
        /// <summary>
        /// Serialized as an attribute of the root element, not as a child element.
        /// </summary>
        [XmlAttribute("Id")]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _rowOrder;
        [XmlAttribute("RowOrder")]
        public string RowOrder
        {
            get { return _rowOrder; }
            set { _rowOrder = value; }
        }

        private string _proveedor;
        /// <summary>
        /// With no XmlElement attribute, this and the following unmarked properties serialize as
        /// elements whose names match the property names exactly.
        /// </summary>
        public string Proveedor
        {
            get { return _proveedor; }
            set { _proveedor = value; }
        }

        private string _claveRemision;
        /// <summary>
        /// Written as an element named "Remision", so the XML tag differs from the property name
        /// ClaveRemision.
        /// </summary>
        [XmlElement("Remision")]
        public string ClaveRemision
        {
            get { return _claveRemision; }
            set { _claveRemision = value; }
        }

        private string _consecutivo;
        public string Consecutivo
        {
            get { return _consecutivo; }
            set { _consecutivo = value; }
        }

        /// <summary>
        /// Kept as text, so the date appears in the XML in whatever format the caller supplies.
        /// </summary>
        private string _fechaRemision;
        public string FechaRemision
        {
            get { return _fechaRemision; }
            set { _fechaRemision = value; }
        }

        private string _tienda;
        public string Tienda
        {
            get { return _tienda; }
            set { _tienda = value; }
        }
        private string _tipoMoneda;
        public string TipoMoneda
        {
            get { return _tipoMoneda; }
            set { _tipoMoneda = value; }
        }
        private string _tipoBulto;
        public string TipoBulto
        {
            get { return _tipoBulto; }
            set { _tipoBulto = value; }
        }
        private string _folioNotaEntrada;
        [XmlElement("FolioNotaEntrada")]
        public string FolioNotaEntrada
        {
            get { return _folioNotaEntrada; }
            set { _folioNotaEntrada = value; }
        }
        private string _entregaMercancia;
        public string EntregaMercancia
        {
            get { return _entregaMercancia; }
            set { _entregaMercancia = value; }
        }

        private string _cumpleReqFiscales;
        public string CumpleReqFiscales
        {
            get { return _cumpleReqFiscales; }
            set { _cumpleReqFiscales = value; }
        }

        private string _cantidadBultos;
        public string CantidadBultos
        {
            get { return _cantidadBultos; }
            set { _cantidadBultos = value; }
        }

        /// <summary>
        /// Subtotal, Descuentos, IEPS, IVA, OtrosImpuestos and Total are independent strings; Total
        /// is not computed from the others.
        /// </summary>
        private string _subtotal;
        public string Subtotal
        {
            get { return _subtotal; }
            set { _subtotal = value; }
        }

        private string _descuentos;
        public string Descuentos
        {
            get { return _descuentos; }
            set { _descuentos = value; }
        }

        private string _ieps;
        public string IEPS
        {
            get { return _ieps; }
            set { _ieps = value; }
        }

        private string _iva;
        public string IVA
        {
            get { return _iva; }
            set { _iva = value; }
        }

        private string _otrosImpuestos;
        public string OtrosImpuestos
        {
            get { return _otrosImpuestos; }
            set { _otrosImpuestos = value; }
        }

        private string _total;
        public string Total
        {
            get { return _total; }
            set { _total = value; }
        }

        private string _cantidadPedidos;
        public string CantidadPedidos
        {
            get { return _cantidadPedidos; }
            set { _cantidadPedidos = value; }
        }

        private string _fechaEntregaMercancia;
        public string FechaEntregaMercancia
        {
            get { return _fechaEntregaMercancia; }
            set { _fechaEntregaMercancia = value; }
        }

        private string _cita;
        public string Cita
        {
            get { return _cita; }
            set { _cita = value; }
        }





    }
}
