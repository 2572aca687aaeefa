/*
 * Named List<Concepto> type that XmlSerializer serializes as a collection.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable]
    public class Conceptos : List<Concepto>
    {

    }   
}
