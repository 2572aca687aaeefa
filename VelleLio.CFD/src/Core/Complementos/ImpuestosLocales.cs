/*
 * Root element of a complement that XmlSerializer writes in its own XML namespace, carrying a
 * version, two totals and two lists of entries. The totals are plain strings set by the caller;
 * nothing here sums the lists to produce them, so they must be kept in step outside this class.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos
{
    [Serializable()]
    [XmlRoot(ElementName = "ImpuestosLocales", Namespace = "http://www.sat.gob.mx/implocal")]
    public class ImpuestosLocales : BaseEntity
    {
        private string _version;
        private string _totaldeTraslados;
        private string _totaldeRetenciones;
        private List<RetencionesLocales> _retencionesLocales;
        private List<TrasladosLocales> _trasladosLocales;

        [XmlAttribute("version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [XmlAttribute("TotaldeTraslados")]
        public string TotaldeTraslados
        {
            get { return _totaldeTraslados; }
            set { _totaldeTraslados = value; }
        }

        [XmlAttribute("TotaldeRetenciones")]
        public string TotaldeRetenciones
        {
            get { return _totaldeRetenciones; }
            set { _totaldeRetenciones = value; }
        }

        /// <summary>
        /// Without XmlElement, each list becomes a wrapper element named after the property with
        /// one child per entry; null leaves out the wrapper, while an empty list writes it with no
        /// children.
        /// </summary>
        public List<RetencionesLocales> RetencionesLocales
        {
            get { return _retencionesLocales; }
            set { _retencionesLocales = value; }
        }

        public List<TrasladosLocales> TrasladosLocales
        {
            get { return _trasladosLocales; }
            set { _trasladosLocales = value; }
        }
    }
}
