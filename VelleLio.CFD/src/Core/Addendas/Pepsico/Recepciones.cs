/*
 * A List of Recepcion entries with no members of its own.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.Pepsico
{
    [Serializable()]
    public class Recepciones : List<Recepcion>
    { }
}
