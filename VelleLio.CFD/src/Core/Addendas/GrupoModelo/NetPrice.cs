/*
 * Grupo Modelo price wrapper: the string Amount is written as an Amount child of a netPrice root,
 * with no numeric formatting.
 */
using System;

using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    [Serializable]
    [XmlRoot(ElementName = "netPrice")]
    public class NetPrice
    {
        private string _amount;

        [XmlElementAttribute("Amount")]
        public string Amount 
        {
            get { return _amount; }
            set { _amount = value; }
        }
        
    }
}
