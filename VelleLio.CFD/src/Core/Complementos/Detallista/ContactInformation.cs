/*
 * Wraps a personOrDepartmentName object as the single child of the Detallista contactInformation
 * element; the detallista prefix is written inside the root name string itself.
 */
using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Complementos.Detallista
{
    /// <summary>
    /// Implementacion del complemento Detallista llamado contactInformation
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "detallista:contactInformation")]
    public class ContactInformation
    {
        private personOrDepartmentName _personOrDepartmentName;

        public personOrDepartmentName PersonOrDepartmentName
        {
            get { return _personOrDepartmentName; }
            set { _personOrDepartmentName = value; }
        } 
    }
}
