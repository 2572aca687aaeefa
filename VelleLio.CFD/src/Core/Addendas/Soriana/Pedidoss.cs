/*
 * Named List<Pedidos> type that XmlSerializer serializes as a collection.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Soriana
{
    [Serializable]
    public class Pedidoss : List<Pedidos>
    {
       
        
    } 
}
