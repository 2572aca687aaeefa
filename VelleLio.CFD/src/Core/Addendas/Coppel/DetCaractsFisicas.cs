/*
 * XML-serializable holder for one Composicion child, written under a DetCaractsFisicas root when
 * serialized on its own.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    [Serializable]
    [XmlRoot(ElementName = "DetCaractsFisicas")]
    public class DetCaractsFisicas
    { 
        private Composicion _composicion;

        public Composicion Composicion
        {
            get { return _composicion; }
            set { _composicion = value; }
        }

    }
}
