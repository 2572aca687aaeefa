/*
 * Wraps a net amount as a child Amount element, written as the exact string the caller formatted,
 * or omitted when null.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable, XmlRoot(ElementName = "netAmount")]
    public class NetAmount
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
