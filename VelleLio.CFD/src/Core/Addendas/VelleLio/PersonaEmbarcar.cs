/*
 * Groups four string attributes and a nested Domicilio element of type t_Ubicacion. XmlSerializer
 * leaves out null strings as absent attributes and writes no element for a null Domicilio. The
 * XmlRoot name is used only when an instance is itself the document root.
 */
using System;
using System.Xml.Serialization;
namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable()]
    [XmlRoot("The (DI)_PERSONAEMBARCAR")]
     public class PersonaEmbarcar
    {
        private string _curp;
        private string _codigo;
        private string _rfc;
        private string _nombre;
        private t_Ubicacion _domicilio;

        [XmlAttribute("curp")]
        public string Curp
        {
            get { return _curp; }
            set { _curp = value; }
        }
        [XmlAttribute("codigo")]
        public string Codigo
        {
            get { return _codigo; }
            set { _codigo = value; }
        }
        [XmlAttribute("rfc")]
        public string Rfc
        {
            get { return _rfc; }
            set { _rfc = value; }
        }
        [XmlAttribute("nombre")]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }
        [XmlElement("Domicilio")]
        public t_Ubicacion Domicilio
        {
            get { return _domicilio; }
            set { _domicilio = value; }
        }
    }
}
