/*
 * Writes a monetary amount as plain text in an Amount child element under a netAmount root.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable]
    [XmlRoot(ElementName = "netAmount")]
    public class netAmount
    {
        private string _amount;

        [XmlElementAttribute("Amount")]
        public string Amount { get { return _amount; } set { _amount = value; } }
    }
}
