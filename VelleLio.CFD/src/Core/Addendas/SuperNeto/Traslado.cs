/*
 * Carries three string values that XmlSerializer writes, verbatim and unvalidated, as the importe,
 * tasa and impuesto attributes of one element; with no XmlRoot, the element name comes from the
 * containing property or from the class name.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.SuperNeto
{
    [Serializable()]
    public class Traslado
    {
        private string _importe;
        private string _tasa;
        private string _impuesto;

        [XmlAttribute("importe")]
        public string Importe
        {
            get { return _importe; }
            set { _importe = value; }
        }

        [XmlAttribute("tasa")]
        public string Tasa
        {
            get { return _tasa; }
            set { _tasa = value; }
        }

        [XmlAttribute("impuesto")]
        public string Impuesto
        {
            get { return _impuesto; }
            set { _impuesto = value; }
        }
    }
}
