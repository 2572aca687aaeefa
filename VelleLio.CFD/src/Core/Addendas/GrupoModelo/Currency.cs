/*
 * Maps a currency element for XmlSerializer: the ISO code is written as the currencyISOCode
 * attribute, while currencyFunction and rateOfChange become child elements. The rate is a string,
 * so it is written exactly as given, with no numeric parsing or rounding, and members left null
 * are omitted.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using VelleLio.CFD;
using VelleLio.CFD.Core;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Complemento CFD
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = "currency")]
    public class Currency
    {
        private string _currencyISOCode;
        private string _currencyFunction;
        private string _rateOfChange;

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

        [XmlElement("rateOfChange")]
        public string RateOfChange
        {
            get { return _rateOfChange; }
            set { _rateOfChange = value; }
        }

        public Currency()
        {
        }

    }
}
