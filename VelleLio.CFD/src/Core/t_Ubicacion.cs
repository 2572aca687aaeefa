/*
 * Describes a general location as ten string attributes on one element, covering street, numbers,
 * neighbourhood, town, reference, municipality, state, country and postal code. The XmlRoot name
 * applies only when an instance is the document root; when nested, the element name comes from the
 * containing property. Null fields are left off the element, so any part of the address can be
 * absent.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core
{
    /// <summary>
    /// Ubicación general de una entidad
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("The (DI)_UBICACION")]
    public class t_Ubicacion
    {
        #region Atributos
        /// <summary>
        /// All parts are kept as strings, so exterior numbers like 12-B and postal codes like 01000
        /// keep their letters and leading zeros.
        /// </summary>
        private string _calle;
        private string _noExterior;
        private string _noInterior;
        private string _colonia;
        private string _localidad;
        private string _referencia;
        private string _municipio;
        private string _estado;
        private string _pais;
        private string _codigoPostal;
        #endregion

        #region Propiedades

        /// <summary>
        /// Each property maps to an attribute whose lower-camel name comes from XmlAttribute, not
        /// from the C# name. Renaming a property does not change the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("calle")]
        public string Calle { get { return _calle; } set { _calle = value; } }

        [System.Xml.Serialization.XmlAttribute("noExterior")]
        public string NoExterior { get { return _noExterior; } set { _noExterior = value; } }

        [System.Xml.Serialization.XmlAttribute("noInterior")]
        public string NoInterior { get { return _noInterior; } set { _noInterior = value; } }

        [System.Xml.Serialization.XmlAttribute("colonia")]
        public string Colonia { get { return _colonia; } set { _colonia = value; } }

        [System.Xml.Serialization.XmlAttribute("localidad")]
        public string Localidad { get { return _localidad; } set { _localidad = value; } }

        [System.Xml.Serialization.XmlAttribute("referencia")]
        public string Referencia { get { return _referencia; } set { _referencia = value; } }

        [System.Xml.Serialization.XmlAttribute("municipio")]
        public string Municipio { get { return _municipio; } set { _municipio = value; } }

        [System.Xml.Serialization.XmlAttribute("estado")]
        public string Estado { get { return _estado; } set { _estado = value; } }

        [System.Xml.Serialization.XmlAttribute("pais")]
        public string Pais { get { return _pais; } set { _pais = value; } }

        [System.Xml.Serialization.XmlAttribute("codigoPostal")]
        public string CodigoPostal { get { return _codigoPostal; } set { _codigoPostal = value; } }


        #endregion

 
    }
}
