/*
 * Models a complement as one namespaced XML element with four string attributes: version,
 * noAutorizacion, fechaAutorizacion and leyenda. The serializer uses the parameterless
 * constructor. The second constructor sets all four values at once and fills in a fixed default
 * legend when none is given.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos
{
    [Serializable, XmlRoot(ElementName = "Donatarias", Namespace = "http://www.sat.gob.mx/donat")]
    public class Donatarias: BaseEntity
    {
        private string _version;
        private string _numeroAutorizacion;
        private string _fechaAutorizacion;
        private string _leyenda;

        [XmlAttribute("version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [XmlAttribute("noAutorizacion")]
        public string NumeroAutorizacion
        {
            get { return _numeroAutorizacion; }
            set { _numeroAutorizacion = value; }
        }

        [XmlAttribute("fechaAutorizacion")]
        public string FechaAutorizacion
        {
            get { return _fechaAutorizacion; }
            set { _fechaAutorizacion = value; }
        }

        [XmlAttribute("leyenda")]
        public string Leyenda
        {
            get { return _leyenda; }
            set { _leyenda = value; }
        }

        /// <summary>
        /// Declaring the other constructor removes the implicit one, so this constructor is needed
        /// because XmlSerializer cannot create instances without a public parameterless
        /// constructor.
        /// </summary>
        public Donatarias() { }

        public Donatarias(string version, string numeroAutorizacion, string fecha, string leyenda = "")
        {
            Version = version;
            NumeroAutorizacion = numeroAutorizacion;
            // The date is stored as the given string with no parsing, so it must already be in the
            // format the XML expects.
            FechaAutorizacion = fecha;

            // Null and the empty string, including the default argument, both select the fixed
            // legend below, while any other text, even whitespace, is kept as given.
            if (string.IsNullOrEmpty(leyenda))
            {
                Leyenda = "Este comprobante ampara un donativo, el cual será destinado por la donataria a los fines propios de su objeto social. En el caso de que los bienes donados hayan sido deducidos previamente para los efectos del impuesto sobre la renta, este donativo no es deducible. La reproducción no autorizada de este comprobante constituye un delito en los términos de las disposiciones fiscales.";
            }
            else
            {
                Leyenda = leyenda;
            }
        }
    }
}
