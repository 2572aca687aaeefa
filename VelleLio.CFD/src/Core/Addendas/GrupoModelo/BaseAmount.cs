/*
 * Maps a baseAmount element holding one Amount child as a string, so any number formatting must be
 * done before assignment.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Undocumented
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "baseAmount")]
    public class BaseAmount
    {
        string _amount;

        [XmlElement("Amount")]
        public string Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
    }
}
