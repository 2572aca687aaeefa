/*
 * Serializable AdditionalInformation element that wraps a single ReferenceIdentification child;
 * with no XmlElement attribute, the child element takes the property name.
 */
using System;
using System.Xml.Serialization;


namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Undocumented
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "AdditionalInformation")]
    public class AdditionalInformation
    {
        private ReferenceIdentification _referenceIdentification;

        public ReferenceIdentification ReferenceIdentification
        {
            get { return _referenceIdentification; }
            set { _referenceIdentification = value; }
        }
    }

}
