/*
 * Holds one article row of the Soriana delivery addenda. Id and RowOrder become attributes, and
 * the remaining nine values, from supplier to VAT percentage, become child elements named after
 * their properties. All values, including quantities, costs and percentages, are strings, so the
 * number format and decimal places are fixed by the caller.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace VelleLio.CFD.Core.Addendas.Soriana
{
    /// <summary>
    /// Esta clase representa los valores que estaremos pidiendo 
    /// en el apartado de articulo de la addenda de soriana
    /// </summary>
    [System.Xml.Serialization.XmlRoot("The (DI)_Articulo")]
    [System.Serializable()]
    public class Articulo
    {
        #region Atributos
        private string _id;
        private string _rowOrder;
        private string _proveedor;
        private string _remision;
        private string _folioPedido;
        private string _tienda;
        private string _codigo;
        private string _cantidadUnidadCompra;
        private string _costoNetoUnidadCompra;
        private string _porcentajeIEPS;
        private string _porcentajeIVA;
        #endregion

        #region Propiedades
        /// <summary>
        /// Id and RowOrder are the only members written as attributes of the element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Id")]
        public string Id { get { return _id; } set { _id = value; } }

        [System.Xml.Serialization.XmlAttribute("RowOrder")]
        public string RowOrder { get { return _rowOrder; } set { _rowOrder = value; } }


        /// <summary>
        /// This property and the ones below it have no XML attribute. They are written as child
        /// elements in declaration order, and a null value drops its element.
        /// </summary>
        public string Proveedor { get { return _proveedor; } set { _proveedor = value; } }


        public string Remision { get { return _remision; } set { _remision = value; } }


        public string FolioPedido { get { return _folioPedido; } set { _folioPedido = value; } }


        public string Tienda { get { return _tienda; } set { _tienda = value; } }


        public string Codigo { get { return _codigo; } set { _codigo = value; } }

        public string CantidadUnidadCompra { get { return _cantidadUnidadCompra; } set { _cantidadUnidadCompra = value; } }

        /// <summary>
        /// Kept as text, so a value like 12.50 is written exactly as set, with no rounding or
        /// formatting applied here.
        /// </summary>
        public string CostoNetoUnidadCompra { get { return _costoNetoUnidadCompra; } set { _costoNetoUnidadCompra = value; } }


        public string PorcentajeIEPS { get { return _porcentajeIEPS; } set { _porcentajeIEPS = value; } }

        public string PorcentajeIVA { get { return _porcentajeIVA; } set { _porcentajeIVA = value; } }
        #endregion

    }
}
