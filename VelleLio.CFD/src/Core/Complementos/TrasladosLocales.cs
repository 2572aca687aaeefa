/*
 * Maps one local transferred tax for XmlSerializer as three string attributes: Importe, the
 * transfer rate and ImpLocTrasladado.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos
{
    [Serializable]
    [XmlRoot(ElementName="ImpuestosLocales")]
    public class TrasladosLocales
    {
        private string _importe;
        [XmlAttribute("Importe")]
        public string Importe
        {
            get { return _importe; }
            set { _importe = value; }
        }

        private string _tasaDeTraslado;
        /// <summary>
        /// The attribute is spelled TasadeTraslado, which differs in case from the property name,
        /// and XML names are case-sensitive.
        /// </summary>
        [XmlAttribute("TasadeTraslado")]
        public string TasaDeTraslado
        {
            get { return _tasaDeTraslado; }
            set { _tasaDeTraslado = value; }
        }

        private string _impLocTrasladado;
        [XmlAttribute("ImpLocTrasladado")]
        public string ImpLocTrasladado
        {
            get { return _impLocTrasladado; }
            set { _impLocTrasladado = value; }
        }
    }
}
