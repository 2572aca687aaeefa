/*
 * Maps a currency entry to XML, with the ISO code as an attribute on the element and the function
 * as a child element.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable, XmlRoot(ElementName = "currency")]
    public class currency
    {
        private string _currencyISOCode;
        private string _currencyFunction;

        /// <summary>
        /// When the code is null the serializer omits the attribute instead of writing it empty.
        /// </summary>
        [XmlAttribute("currencyISOCode")]
        public string CurrencyISOCode
        {
            get { return _currencyISOCode; }
            set { _currencyISOCode = value; }
        }

        [XmlElement("currencyFunction")]
        public string CurrencyFunction
        {
            get { return _currencyFunction; }
            set { _currencyFunction = value; }
        }
    }
}
