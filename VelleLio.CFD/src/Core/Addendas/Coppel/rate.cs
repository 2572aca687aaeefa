/*
 * Carries a base value and a percentage for a Coppel rate element, both plain strings passed
 * through unchanged by XmlSerializer.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Esta clase representa el elemento rate el cual indica monto y tasa
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "rate")]
    public class rate
    {
        #region atributos
        private string _base;
        private string _percentage;

        #endregion

        #region Propiedades
        [System.Xml.Serialization.XmlAttribute("base")]
        public string Base { get { return _base; } set { _base = value; } }

        /// <summary>
        /// Unlike base, which sits on the start tag as an attribute, the percentage is written as
        /// its own child element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("percentage")]
        public string Percentage { get { return _percentage; } set { _percentage = value; } }



        #endregion




    }
}
