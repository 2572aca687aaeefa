/*
 * Data class for the detallista AdditionalInformation node, holding only a referenceIdentification
 * object.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable]
    [XmlRoot(ElementName = "detallista:AdditionalInformation")]
    public class AdditionalInformation
    {
        /// <summary>
        /// The type is fully qualified so that it is the Detallista referenceIdentification and not
        /// any same-named class from another namespace.
        /// </summary>
        private VelleLio.CFD.Core.Complementos.Detallista.referenceIdentification _referenceIdentification;

        public VelleLio.CFD.Core.Complementos.Detallista.referenceIdentification ReferenceIdentification
        {
            get { return _referenceIdentification; }
            set { _referenceIdentification = value; }
        }
    }
}
