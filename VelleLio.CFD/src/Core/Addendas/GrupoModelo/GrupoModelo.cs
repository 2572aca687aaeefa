/*
 * Two XML-serializable value holders: TotalAmount keeps an amount as a string in an Amount child
 * element, and ReferenceIdentification writes a typed reference as one element with a type
 * attribute and text content.
 */
namespace VelleLio.CFD.Core.Addendas.GrupoModelo {

    using System.Xml.Serialization;

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("totalAmount")]
    public class TotalAmount {
        
        private string _amount;
        
        /// <summary>
        /// Because the amount is text, its formatting and numeric checks are left to the caller.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Amount")]
        public string Amount {
            get {
                return this._amount;
            }
            set {
                this._amount = value;
            }
        }
    }

    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("referenceIdentification")]
    public class ReferenceIdentification {
        
        private string _type;
        
        private string _value;
        
        /// <summary>
        /// XmlText makes Value the element's content, so Type "X" and Value "123" serialize as
        /// &lt;referenceIdentification type="X"&gt;123&lt;/referenceIdentification&gt; when this is
        /// the root.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this._value;
            }
            set {
                this._value = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("type")]
        public string Type {
            get {
                return this._type;
            }
            set {
                this._type = value;
            }
        }
    }
}
