/*
 * Describes a currency for XML output as one element with six string attributes, from tipoCambio
 * to tipoMoneda. Each is written verbatim when set and omitted when null. Nothing here converts,
 * formats or checks the values, so callers supply finished text.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable, XmlRoot("The (DI)_MONEDA")]
    public class Moneda
    {
        private string _tipoCambio;
        private string _nombre;
        private string _textoCentavos;
        private string _clave;
        private string _totalLetra;
        private string _tipoMoneda;

        [XmlAttribute("tipoCambio")]
        public string TipoCambio
        {
            get { return _tipoCambio; }
            set { _tipoCambio = value; } 
        }

        [XmlAttribute("nombre")]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        [XmlAttribute("textoCentavos")]
        public string TextoCentavos
        {
            get { return _textoCentavos; }
            set { _textoCentavos = value; }
        }

        [XmlAttribute("clave")]
        public string Clave
        {
            get { return _clave; }
            set { _clave = value; }
        }

        /// <summary>
        /// Stored as assigned, and nothing in the class derives this text from another field.
        /// </summary>
        [XmlAttribute("totalLetra")]
        public string TotalLetra
        {
            get { return _totalLetra; }
            set { _totalLetra = value; }
        }

        [XmlAttribute("tipoMoneda")]
        public string TipoMoneda
        {
            get { return _tipoMoneda; }
            set { _tipoMoneda = value; }
        }
    }
}
