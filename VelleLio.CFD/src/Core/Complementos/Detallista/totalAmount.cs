/*
 * Wraps a single Detallista Amount child element that holds the total as a string, so rounding and
 * decimal formatting happen before the value is assigned.
 */
using System;
using System.Xml.Serialization;
using VelleLio.CFD.Core;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    /// <summary>
    /// Implementacion del complemento Detallista llamado totalAmount
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "detallista:totalAmount")]
    public class totalAmount
    {
        private string _amount;
        [XmlElement("detallista:Amount")]
        public string Amount
        {
            set { _amount = value; }
            get { return _amount; }
        }
    }
}
