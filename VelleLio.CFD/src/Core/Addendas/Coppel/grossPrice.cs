/*
 * Wraps one amount as a child Amount element, written exactly as the caller formatted the string,
 * or omitted when null.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable, XmlRoot(ElementName = "grossPrice")]
    public class grossPrice
    {
        private string _amount;

        [XmlElement("Amount")]
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
    }
}
