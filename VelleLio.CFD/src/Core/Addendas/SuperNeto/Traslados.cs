using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace VelleLio.CFD.Core.Addendas.SuperNeto
{
    /// <summary>
    /// Representa información detallada sobre el traslado de impuestos del CFD.
    /// </summary>
    [System.Serializable()]
    public class Traslados
    {
        /// resumen>
        /// Objeto que contienen la información detallada de las contribuciones recaudadas en 
        /// el comprobante fiscal.
        /// /resumen>
        private Traslado _traslado;
        /// <summary>
        /// Each entry holds a single Traslado, so several taxes need several Traslados entries in
        /// the enclosing list.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Traslado")]
        public Traslado Traslado { get { return _traslado; } set { _traslado = value; } }

    }
}
