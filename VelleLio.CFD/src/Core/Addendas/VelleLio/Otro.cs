/*
 * Holds a pair of strings that XmlSerializer writes as the etiqueta and descripcion attributes of
 * one element. A null value drops its attribute, and the parameterless constructor lets the
 * serializer create instances when reading.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using VelleLio.CFD;
using VelleLio.CFD.Core;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable]
    [XmlRoot("The (DI)_Otro")]
    public class Otro
    {
        private string _etiqueta;
        private string _descripcion;

        [XmlAttribute("etiqueta")]
        public string Etiqueta
        {
            get { return _etiqueta; }
            set { _etiqueta = value; }
        }

        [XmlAttribute("descripcion")]
        public string Descripcion
        {
            get { return _descripcion; }
            set { _descripcion = value; }
        }

        public Otro()
        {
        }
    }
}
