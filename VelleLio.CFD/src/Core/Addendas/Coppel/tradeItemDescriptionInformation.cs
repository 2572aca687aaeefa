using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    #region Coppel:  tradeItemDescriptionInformation

    /// <summary>
    /// Language becomes an attribute and longText a child element of the same node.
    /// </summary>
    [Serializable]
    [XmlRootAttribute(ElementName = "tradeItemDescriptionInformation")]
    public class tradeItemDescriptionInformation
    {
        private string _language;
        /// <summary>
        /// Description language as atrribute.
        /// </summary>
        [XmlAttribute("language")]
        public string Language
        {
            get { return _language; }
            set { _language = value;}
        }

        private string _longText;
        /// <summary>
        /// The longText element that specify the value for the language atribute.
        /// </summary>
        [XmlElement("longText")]
        public string LongText
        {
            get { return _longText; }
            set { _longText = value; }
        }


    }


    #endregion
}
