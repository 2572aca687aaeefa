/*
 * A list of source documents that takes all its behaviour from List and adds no members of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    [System.Serializable()]
    public class DocumentosFuente : List<DocumentoFuente>
    {
    }
}
