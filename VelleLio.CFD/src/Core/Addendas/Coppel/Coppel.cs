/*
 * Plain XML-serializable holders for one addenda, where each property just stores and returns a
 * private field without checks. The XmlRoot names apply only when a class is serialized as the
 * document root; when nested, each element takes its property name.
 */
namespace VelleLio.CFD.Core.Addendas.Coppel {
    using System.Xml.Serialization;

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("AdditionalInformation")]
    public class AdditionalInformation {
        private referenceIdentification _referenceIdentification;
        /// <summary>
        /// Having no XmlElement attribute, this property serializes as an element named
        /// ReferenceIdentification.
        /// </summary>
        public referenceIdentification ReferenceIdentification {
            get { return _referenceIdentification; }
            set { _referenceIdentification = value; }
        }
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("totalLineAmount")]
    public class totalLineAmount {
        
        private grossAmount _grossAmount;

        private netAmount _netAmount;

        /// <summary>
        /// Nothing links the gross and net amounts, and either may be left null.
        /// </summary>
        public grossAmount GrossAmount {
            get { return _grossAmount; }
            set { _grossAmount = value; }
        }
        
        public netAmount NetAmount {
            get { return _netAmount; }
            set { _netAmount = value; }
        }
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("cadenaOriginal")]
    public class cadenaOriginal {
        
        private string _cadena;
        
        /// <summary>
        /// Unlike the other properties here, this one names its element explicitly, so renaming the
        /// property leaves the XML unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Cadena")]
        public string Cadena {
            get {
                return this._cadena;
            }
            set {
                this._cadena = value;
            }
        }
    }
}
