/*
 * Groups a line's gross and net amounts as two child elements named after their properties, and
 * either one left null is not written.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable, XmlRoot(ElementName = "totalLineAmount")]
    public class TotalLineAmount
    {
        private GrossAmount _grossAmount;
        private NetAmount _netAmount;

        public GrossAmount GrossAmount
        {
            get { return _grossAmount; }
            set { _grossAmount = value; }
        }

        public NetAmount NetAmount
        {
            get { return _netAmount; }
            set { _netAmount = value; }
        }
    }
}
