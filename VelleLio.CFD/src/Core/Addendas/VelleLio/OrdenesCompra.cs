/*
 * A plain list of OrdenCompra entries that adds no members of its own.
 */
using System;
using System.Collections.Generic;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [Serializable]
    public class OrdenesCompra : List<OrdenCompra>{}
}
