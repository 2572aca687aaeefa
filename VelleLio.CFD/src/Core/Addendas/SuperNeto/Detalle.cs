/*
 * Carries a folio attribute and a list of products for the SuperNeto detail section.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace VelleLio.CFD.Core.Addendas.SuperNeto
{
    /// <summary>
    /// Define detalles asociados a la factura.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="ap:Detalle")]
    public class Detalle
    {
        private string _folio;
        [System.Xml.Serialization.XmlAttribute("folio")]
        public string Folio { get { return _folio; } set { _folio = value; } }

        private List<Producto> _producto;
        /// <summary>
        /// XmlElement on a list writes each product as its own Producto element directly under
        /// Detalle, with no wrapper. A null or empty list writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Producto")]
        public List<Producto> Producto { get { return _producto; } set { _producto = value; } }

    }
}
