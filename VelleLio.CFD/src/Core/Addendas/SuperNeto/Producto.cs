/*
 * Describes one delivered product for the SuperNeto addenda. Barcode, boxes and pieces delivered,
 * and their unit prices are string attributes, while the tax detail is a single Impuestos child
 * element. Box and piece figures are independent fields, and nothing here relates them or checks
 * that amounts agree.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.SuperNeto
{
    /// <summary>
    /// Representa información sobre un producto.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Producto")]
    public class Producto
    {

        #region Atributos
        private string _codigoBarras;
        private string _cajasEntregadas;
        private string _precioUnitarioCaja;
        private string _piezasEntregadas;
        private string _precioUnitarioPieza;
        private Impuesto _impuestos;
        #endregion

        #region Propiedades

        [System.Xml.Serialization.XmlAttribute("codigoBarras")]
        public string CodigoBarras { get { return _codigoBarras; } set { _codigoBarras = value; } }

        [System.Xml.Serialization.XmlAttribute("cajasEntregadas")]
        public string CajasEntregadas { get { return _cajasEntregadas; } set { _cajasEntregadas = value; } }

        /// <summary>
        /// Prices are strings, so the caller decides the decimal format that appears in the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("precioUnitarioCaja")]
        public string PrecioUnitarioCaja { get { return _precioUnitarioCaja; } set { _precioUnitarioCaja = value; } }

        [System.Xml.Serialization.XmlAttribute("piezasEntregadas")]
        public string PiezasEntregadas { get { return _piezasEntregadas; } set { _piezasEntregadas = value; } }

        [System.Xml.Serialization.XmlAttribute("precioUnitarioPieza")]
        public string PrecioUnitarioPieza { get { return _precioUnitarioPieza; } set { _precioUnitarioPieza = value; } }

        /// <summary>
        /// The element is named Impuestos while the property is Impuesto. The XML name comes from
        /// the attribute, so renaming the property leaves the output unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Impuestos")]
        public Impuesto Impuesto { get { return _impuestos; } set { _impuestos = value; } }

        #endregion

    }
}
