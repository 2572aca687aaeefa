/*
 * Another observable collection type over the same Detalle items as ListDetalle.
 */
namespace VelleLio.CFD.Core.Addendas.Oxxo
{
    public class ListDetalleOxxo : System.Collections.ObjectModel.ObservableCollection<Detalle> { }
}
