/*
 * Leaf types for a detallista complement, each wrapping one string in a single child element. The
 * detallista: prefix is written into every element name string rather than given through a
 * Namespace argument, so all names here carry it literally.
 */
namespace VelleLio.CFD.Core.Complementos.Detallista {
    using System.Xml.Serialization;

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("detallista:personOrDepartmentName")]
    public class personOrDepartmentName {
        
        private string _text;
        
        [System.Xml.Serialization.XmlElementAttribute("detallista:text")]
        public string Text {
            get {
                return this._text;
            }
            set {
                this._text = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("detallista:netPrice")]
    public class netPrice {
        private string _amount;

        /// <summary>
        /// Because the price is held as text, formatting and numeric checks fall to whoever sets
        /// it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("detallista:Amount")]
        public string Amount {
            get { return _amount; }
            set { _amount = value; }
        }
    }
    
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("detallista:tradeItemIdentification")]
    public class tradeItemIdentification {
        private string _gtin;

        /// <summary>
        /// The GTIN is stored unchecked, so length and check-digit rules are not enforced here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("detallista:gtin")]
        public string Gtin {
            get { return _gtin; }
            set { _gtin = value; }
        }
    }
}
