/*
 * Grupo Modelo destination wrapper holding one NameAndAddress, serialized as a child element named
 * after the property under a shipTo root.
 */
using System;

using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable]
    [XmlRoot(ElementName = "shipTo")]
    public class ShipTo
    {
        private NameAndAddress _nameAndAddress;

        public NameAndAddress NameAndAddress
        {
            get { return _nameAndAddress; }
            set { _nameAndAddress = value; }
        }
        
    }
}
