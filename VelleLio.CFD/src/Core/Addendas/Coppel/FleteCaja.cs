using System;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Coppel
{
    /// <summary>
    /// Freight node of the Coppel addenda; nothing fills it, so it is written empty when set.
    /// </summary>
    [Serializable, XmlRoot(ElementName = "FleteCaja")]
    public class FleteCaja
    {
    }
}
