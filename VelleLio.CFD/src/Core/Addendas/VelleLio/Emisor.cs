/*
 * Holds extra issuer details as five string attributes of one addenda element. They are curp, a
 * telephone, a web address, a telephone for the place of issue and a slogan.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable]
    [XmlRoot("The (DI)_EMISOR")]
    public class Emisor
    {
        private string _curp;
        [XmlAttribute("curp")]
        public string Curp
        {
            get { return _curp; }
            set { _curp = value; }
        }

        private string _telefono;
        [XmlAttribute("telefono")]
        public string Telefono
        {
            get { return _telefono; }
            set { _telefono = value; }
        }

        private string _internet;
        [XmlAttribute("internet")]
        public string Internet
        {
            get { return _internet; }
            set { _internet = value; }
        }

        /// <summary>
        /// Kept apart from Telefono. Each is written on its own, and either may be null, in which
        /// case that attribute is left out.
        /// </summary>
        private string _telefonoDomicilioExpedicion;
        [XmlAttribute("telefonoDomicilioExpedicion")]
        public string TelefonoDomicilioExpedicion
        {
            get { return _telefonoDomicilioExpedicion; }
            set { _telefonoDomicilioExpedicion = value; }
        }

        private string _eslogan;
        [XmlAttribute("eslogan")]
        public string Eslogan
        {
            get { return _eslogan; }
            set { _eslogan = value; }
        }
    }
}
