/*
 * Holds the fields of one server response: error and success flags, a message, a database state
 * flag, a list of connected users, and the empresa, sucursal, usuario, contrasena and
 * totalRegistros values. Each property only reads and writes its own backing field, with no
 * checks, so an unset result reports false, zero or null.
 */
namespace VelleLio.Silverlight.Controls.Core {
    using System;

    public class ServerResult {
        /// <summary>
        /// The error and success flags are independent fields, and nothing here keeps them
        /// consistent, so both can be true or both false at once.
        /// </summary>
        private bool _error;
        private bool _success;
        private String _message;
        private bool _estadoBaseDatos;
        /// <summary>
        /// This stays null until assigned, so a reader must check it before iterating over the
        /// users.
        /// </summary>
        private ListaUsuarioConectado _usuariosConectados;
        private int _empresa;
        private int _sucursal;
        private string _usuario;
        private string _contrasena;

        /// <summary>
        /// This defaults to zero when the field is never set, which a reader cannot tell apart from
        /// a real count of zero.
        /// </summary>
        private int _totalRegistros;
        public int totalRegistros {
            get { return _totalRegistros; }
            set { _totalRegistros = value; }
        }

        public int sucursal {
            get { return _sucursal; }
            set { _sucursal = value; }
        }

        public string contrasena {
            get { return _contrasena; }
            set { _contrasena = value; }
        }

        public string usuario {
            get { return _usuario; }
            set { _usuario = value; }
        }

        public int empresa {
            get { return _empresa; }
            set { _empresa = value; }
        }

        public bool error {
            get { return _error; }
            set { _error = value; }
        }

        public ListaUsuarioConectado usuariosConectados {
            get { return _usuariosConectados; }
            set { _usuariosConectados = value; }
        }

        public bool estadoBaseDatos {
            get { return _estadoBaseDatos; }
            set { _estadoBaseDatos = value; }
        }

        public String message {
            get { return _message; }
            set { _message = value; }
        }

        

        public bool success {
            get { return _success; }
            set { _success = value; }
        }
    }
}
