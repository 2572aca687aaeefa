/*
 * Groups the transferred taxes of one SuperNeto product. The total is written as an attribute, and
 * each Traslados entry becomes a repeated Traslados child element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.SuperNeto
{
    /// <summary>
    /// Representa los impuestos trasladados de un producto.
    /// </summary>
    [System.Serializable()]
    public class Impuesto
    {
        #region Atributos
        private string _totalImpuestosTrasladados;
        private List<Traslados> _traslados;
        #endregion

        #region Propiedades

        [System.Xml.Serialization.XmlAttribute("totalImpuestosTrasladados")]
        public string TotalImpuestosTrasladados { get { return _totalImpuestosTrasladados; } set { _totalImpuestosTrasladados = value; } }

        /// <summary>
        /// Flattened like other XmlElement lists, so there is no container element. Each Traslados
        /// object in turn wraps a single Traslado.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Traslados")]
        public List<Traslados> Traslados { get { return _traslados; } set { _traslados = value; } }

        #endregion
    }
}
