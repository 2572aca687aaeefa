using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Soriana
{
    /// <summary>
    /// Se indican los artículos de la remisión
    /// </summary>
    [System.Serializable()]
    public class Articulos : List<Articulo>
    {
    }
}
