/*
 * Provides a base INotifyPropertyChanged implementation whose RaisePropertyChange notifies
 * subscribers of the named property and does nothing when none are attached.
 */
using System.ComponentModel;

namespace VelleLio.Silverlight.Controls.Core
{
    public class PropertyChange : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public PropertyChange()
        {
        }

        public void RaisePropertyChange(string Propiedad)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(Propiedad));
            }
        }
    }
}
