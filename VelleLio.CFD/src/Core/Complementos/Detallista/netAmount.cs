/*
 * Holds the net amount element of the detallista complement, with its value in one child element.
 */
using System;
using System.Xml.Serialization;
namespace VelleLio.CFD.Core.Complementos.Detallista
{
    /// <summary>
    /// Esta clase representa el elemento netAmount para esta addenda
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="detallista:netAmount")]
    public class netAmount
    {
        #region Atributos
        private string _amount;
        #endregion

        #region Propiedades

        /// <summary>
        /// The detallista: prefix is part of the element name string itself and is not set through
        /// a Namespace value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("detallista:Amount")]
        public string Amount { get { return _amount; } set { _amount = value; } }
        #endregion

    }
}
