/*
 * Holds a single gln string for XML output as a child gln element, which is left out when the
 * value is null.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable, XmlRoot(ElementName = "buyer")]
    public class buyer
    {
        private string _gln;

        [XmlElement("gln")]
        public string Gln
        {
            get { return _gln; }
            set { _gln = value; }
        }
    }
}
