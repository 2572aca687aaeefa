/*
 * XML-serializable node for a local withholding, with Importe, TasadeRetencion and ImpLocRetenido
 * all written as attributes on one RetencionesLocales tag.
 */
using System;

using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos
{
    [Serializable]
    [XmlRoot(ElementName = "RetencionesLocales")]
    public class RetencionesLocales
    {
        /// <summary>
        /// The values are strings, so amounts and rates must already be formatted when assigned,
        /// because the serializer writes them unchanged.
        /// </summary>
        private string _importe;
        private string _tasadeRetencion;
        private string _impLocRetenido;

        [XmlAttribute("Importe")]
        public string Importe
        {
            get { return _importe; }
            set { _importe = value; }
        }

        [XmlAttribute("TasadeRetencion")]
        public string TasadeRetencion
        {
            get { return _tasadeRetencion; }
            set { _tasadeRetencion = value; }
        }

        [XmlAttribute("ImpLocRetenido")]
        public string ImpLocRetenido
        {
            get { return _impLocRetenido; }
            set { _impLocRetenido = value; }
        }
    }
}
