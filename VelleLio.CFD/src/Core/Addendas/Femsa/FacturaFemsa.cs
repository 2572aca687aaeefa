/*
 * Holds the fields of a Femsa invoice addenda as plain strings so XmlSerializer can turn them into
 * a FacturaFemsa element and back. Each property maps to one child element with the same camelCase
 * name, with no attributes and no nested types. The class does no checking or formatting. Values
 * such as retencion1, moneda or the period bounds are written exactly as the caller set them. A
 * property left null is left out of the output, while an empty string produces an empty element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Femsa
{
    /// <summary>
    /// Addenda Femsa
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = "FacturaFemsa")]
    public class FacturaFemsa
    {
        /// <summary>
        /// There is one backing field per property, and each stays null until assigned; nothing
        /// here fills defaults, so the caller must set every element that has to appear in the
        /// output.
        /// </summary>
        private string _noVersAdd;
        private string _claseDoc;
        private string _noSociedad;
        private string _noProveedor;
        private string _noPedido;
        private string _moneda;
        private string _noEntrada;
        private string _noRemision;
        private string _noSocio;
        private string _centroCostos;
        private string _iniPerLiq;
        private string _finPerLiq;
        private string _retencion1;
        private string _retencion2;
        private string _email;

        [XmlElement("noVersAdd")]
        public string NoVersAdd
        {
            get { return _noVersAdd; }
            set { _noVersAdd = value; }
        }

        [XmlElement("claseDoc")]
        public string ClaseDoc
        {
            get { return _claseDoc; }
            set { _claseDoc = value; }
        }

        [XmlElement("noSociedad")]
        public string NoSociedad
        {
            get { return _noSociedad; }
            set { _noSociedad = value; }
        }

        [XmlElement("noProveedor")]
        public string NoProveedor
        {
            get { return _noProveedor; }
            set { _noProveedor = value; }
        }

        [XmlElement("noPedido")]
        public string NoPedido
        {
            get { return _noPedido; }
            set { _noPedido = value; }
        }

        [XmlElement("moneda")]
        public string Moneda
        {
            get { return _moneda; }
            set { _moneda = value; }
        }

        [XmlElement("noEntrada")]
        public string NoEntrada
        {
            get { return _noEntrada; }
            set { _noEntrada = value; }
        }

        [XmlElement("noRemision")]
        public string NoRemision
        {
            get { return _noRemision; }
            set { _noRemision = value; }
        }

        [XmlElement("noSocio")]
        public string NoSocio
        {
            get { return _noSocio; }
            set { _noSocio = value; }
        }

        [XmlElement("centroCostos")]
        public string CentroCostos
        {
            get { return _centroCostos; }
            set { _centroCostos = value; }
        }

        /// <summary>
        /// iniPerLiq and finPerLiq are free text; nothing checks that they form a valid range or
        /// share a format.
        /// </summary>
        [XmlElement("iniPerLiq")]
        public string IniPerLiq
        {
            get { return _iniPerLiq; }
            set { _iniPerLiq = value; }
        }

        [XmlElement("finPerLiq")]
        public string FinPerLiq
        {
            get { return _finPerLiq; }
            set { _finPerLiq = value; }
        }

        [XmlElement("retencion1")]
        public string Retencion1
        {
            get { return _retencion1; }
            set { _retencion1 = value; }
        }

        [XmlElement("retencion2")]
        public string Retencion2
        {
            get { return _retencion2; }
            set { _retencion2 = value; }
        }

        [XmlElement("email")]
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when reading
        /// XML; every field starts null, and deserialization then sets only the elements present in
        /// the input.
        /// </summary>
        public FacturaFemsa()
        {
        }

    }
}
