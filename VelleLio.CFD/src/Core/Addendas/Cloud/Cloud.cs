/*
 * Defines an XML-serializable addenda root element named Cloud that inherits BaseEntity and
 * carries one optional leyenda text child element.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Cloud
{
    [Serializable]
    [XmlRoot(ElementName = "Cloud")]
    public class Cloud : BaseEntity
    {
        private string _leyenda;

        [XmlElement("leyenda")]
        public string Leyenda
        {
            get { return _leyenda; }
            set { _leyenda = value; }
        } 
    }
}
