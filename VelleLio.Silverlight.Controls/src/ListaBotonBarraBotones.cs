/*
 * Observable collection of BotonBarraBotones entries, so bound views see additions and removals.
 */
using System.Collections.ObjectModel;

namespace VelleLio.Silverlight.Controls
{
    public class ListaBotonBarraBotones : ObservableCollection<BotonBarraBotones>
    {
    }
}
