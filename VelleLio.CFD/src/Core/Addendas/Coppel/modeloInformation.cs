/*
 * Maps the modeloInformation XML element, with its single longText child, to a class that
 * XmlSerializer can read and write.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable()]
    [XmlRoot(ElementName = "modeloInformation")]
    public class modeloInformation
    {
        /// <summary>
        /// If this stays null, XmlSerializer leaves the longText element out.
        /// </summary>
        private string _longText;

        [XmlElement("longText")]
        public string LongText
        {
            get { return _longText; }
            set { _longText = value; }
        }
    }
}
