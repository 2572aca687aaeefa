/*
 * Detallista gross-price element; the detallista: prefix is written into the element name strings
 * themselves, with no namespace URI given.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable]
    [XmlRoot(ElementName = "detallista:grossPrice")]
    public class grossPrice
    {
        private string _amount;

        [XmlElementAttribute("detallista:Amount")]
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

    }
}
