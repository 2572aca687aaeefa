/*
 * Data class for the detallista totalLineAmount node that groups a line's gross amount and net
 * amount objects. Both child elements take their names from the properties GrossAmount and
 * NetAmount.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    [Serializable]
    [XmlRoot(ElementName = "detallista:totalLineAmount")]
    public class totalLineAmount
    {
        private grossAmount _grossAmount;
        private netAmount _netAmount;

        public grossAmount GrossAmount
        {
            get { return _grossAmount; }
            set { _grossAmount = value; }
        }

        public netAmount NetAmount
        {
            get { return _netAmount; }
            set { _netAmount = value; }
        }
    }
}
