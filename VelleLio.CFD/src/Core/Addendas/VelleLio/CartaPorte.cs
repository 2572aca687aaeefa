/*
 * Carries three label-and-value pairs, for operator, tractor and trailer, all written as
 * attributes of one addenda element whose name is set by XmlRoot. Labels and values are separate
 * strings, so one can be present without the other. Any member left null is omitted from the
 * output.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable]
    [XmlRoot("The (DI)_CARTAPORTE")]
    public class CartaPorte
    {
        /// <summary>
        /// etiquetaOperador pairs with valorOperador; the tractor and trailer fields pair the same
        /// way.
        /// </summary>
        private string _etiquetaOperador;
        [XmlAttribute("etiquetaOperador")]
        public string EtiquetaOperador
        {
            get { return _etiquetaOperador; }
            set { _etiquetaOperador = value; }
        }

        private string _etiquetaTractor;
        [XmlAttribute("etiquetaTractor")]
        public string EtiquetaTractor
        {
            get { return _etiquetaTractor; }
            set { _etiquetaTractor = value; }
        }

        private string _etiquetaRemolque;
        [XmlAttribute("etiquetaRemolque")]
        public string EtiquetaRemolque
        {
            get { return _etiquetaRemolque; }
            set { _etiquetaRemolque = value; }
        }

        private string _valorOperador;
        [XmlAttribute("valorOperador")]
        public string ValorOperador
        {
            get { return _valorOperador; }
            set { _valorOperador = value; }
        }

        private string _valorTractor;
        [XmlAttribute("valorTractor")]
        public string ValorTractor
        {
            get { return _valorTractor; }
            set { _valorTractor = value; }
        }

        private string _valorRemolque;
        [XmlAttribute("valorRemolque")]
        public string ValorRemolque
        {
            get { return _valorRemolque; }
            set { _valorRemolque = value; }
        }

    }
}
