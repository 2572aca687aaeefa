using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.GrupoModelo
{
    /// <summary>
    /// Esta clase nos representa un conjunto en el cual nos detalla cada uno de los productos,
    /// clave, costo, cantidad
    /// </summary>
    public class ListLineItem : ObservableCollection<LineItem>
    {
    }
}
