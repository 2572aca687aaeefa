/*
 * Holds a name and a key as unvalidated get/set properties; nothing here checks the key's format
 * or raises change notifications.
 */
namespace VelleLio.Silverlight.Controls.Core
{
    public class EntidadNacimientoCURP
    {
        private string _nombre;
        private string _clave;

        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }

        }

        public string Clave
        {
            get { return _clave; }
            set { _clave = value; }

        }
    }
}
