/*
 * Observable float collection type that raises change notifications when items are added or
 * removed.
 */
namespace VelleLio.CFD.Core.Addendas.Coppel
{
    public class ListFloats : System.Collections.ObjectModel.ObservableCollection<float> { }
}
