/*
 * Wraps the Coppel invoice amount as a single Amount child element, kept as a string so its number
 * format is whatever the caller sets.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Esta clase nos representa el importe de la factura
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="baseAmount")]
    public class baseAmount
    {
        #region atributos
        private string _amount;
        #endregion

        #region Propiedades

        /// <summary>
        /// A null Amount is left out of the output instead of producing an empty element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Amount")]
        public string Amount { get { return _amount; } set { _amount = value; } }
        #endregion
    }
}
