/*
 * Serializes as a Documento root wrapping one FacturaFemsa element, whose property stores and
 * returns its field unchecked; the type inherits BaseEntity.
 */
namespace VelleLio.CFD.Core.Addendas.Femsa {

    using System.Xml.Serialization;

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("Documento")]
    public class Documento : BaseEntity {
        
        private FacturaFemsa _facturaFemsa;

        public FacturaFemsa FacturaFemsa {
            get { return _facturaFemsa; }
            set { _facturaFemsa = value; }
        }
    }
}
