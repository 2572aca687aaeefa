/*
 * Defines a connected-user item holding one name, and an observable collection of those items that
 * ServerResult carries.
 */
namespace VelleLio.Silverlight.Controls.Core {
    using System;
    using System.Collections.ObjectModel;

    public class UsuarioConectado : PropertyChange {
        String _nombre;

        public string Nombre {
            get { return _nombre; }
            set { _nombre = value; }
        }
    }

    public class ListaUsuarioConectado : ObservableCollection<UsuarioConectado> {
        
    }
}
