/*
 * Records an order's number and date as two attributes of one XML element.
 */
using System;
using System.Xml.Serialization;
using VelleLio.CFD.Core;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable, XmlRoot("The (DI)_ORDENCOMPRA")]
    public class OrdenCompra
    {
        private string _numero;
        private DateTime _fecha;

        [XmlAttribute("numero")]
        public string Numero
        {
            get { return _numero; }
            set { _numero = value; }
        }

        /// <summary>
        /// As a value type this is always written, so an order whose date was never set appears as
        /// DateTime.MinValue.
        /// </summary>
        [XmlAttribute("fecha")]
        public DateTime Fecha
        {
            get { return _fecha; }
            set { _fecha = value; }
        }
    }
}
