/*
 * Holds one session's user, company and branch ids together with the database and file-folder
 * settings, as plain get/set properties with no validation or logic.
 */
namespace VelleLio.Silverlight.Base.Core
{
    public class DatosConexion
    {
        private int _idUsuario;
        private int _idEmpresa;
        private int _idSucursal;
        private string _contrasena;
        private string _carpetaArchivos;
        private string _currentDataBase;
        private string _usuarioDB;
        private string _contrasenaDB;
        private string _servidorDB;
        private string _baseDatos;
        private string _usuarioSA;
        private string _appComputerID;
        /// <summary>
        /// Sets nothing, so until a caller assigns them the ids stay 0 and every string stays null.
        /// </summary>
        public DatosConexion()
        {

        }

        /// <summary>
        /// Stores whatever is assigned, with no range check, so 0 means both "not set" and a real
        /// id of 0.
        /// </summary>
        public int idUsuario
        {
            get
            {
                return _idUsuario;
            }
            set
            {
                _idUsuario = value;
            }
        }

        public int idEmpresa
        {
            get { return _idEmpresa; }
            set { _idEmpresa = value; }
        }
        public int idSucursal
        {
            get { return _idSucursal; }
            set { _idSucursal = value; }
        }
        /// <summary>
        /// Kept separate from contrasenaDB; assigning one never changes the other.
        /// </summary>
        public string Contrasena
        {
            get { return _contrasena; }
            set { _contrasena = value; }
        }

        public string CarpetaArchivos
        {
            get
            {
                return _carpetaArchivos;
            }
            set
            {
                _carpetaArchivos = value;
            }
        }

        /// <summary>
        /// Distinct from baseDatos; each has its own backing field and is set independently.
        /// </summary>
        public string currentDataBase
        {
            get { return _currentDataBase; }
            set { _currentDataBase = value; }
        }

        public string usuarioDB
        {
            get { return _usuarioDB; }
            set { _usuarioDB = value; }
        }

        public string contrasenaDB
        {
            get { return _contrasenaDB; }
            set { _contrasenaDB = value; }
        }

        public string servidorDB
        {
            get { return _servidorDB; }
            set { _servidorDB = value; }
        }

        public string baseDatos
        {
            get { return _baseDatos; }
            set { _baseDatos = value; }
        }
        public string usuarioSA
        {
            get { return _usuarioSA; }
            set { _usuarioSA = value; }
        }
        /// <summary>
        /// Held as a plain string like the others; nothing in this class fills it in.
        /// </summary>
        public string AppComputerID
        {
            get { return _appComputerID; }
            set { _appComputerID = value; }
        }
    }
}
