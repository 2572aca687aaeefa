
/*
 * Gives each per-session value a typed string property whose name is also its Session key. Reads
 * go through ObtenerValorSesion, which rebuilds Session from the session file when Session holds
 * no keys. Writes go through RegistrarSesion, which updates Session and then rewrites the file
 * from this whole object. When RecuperarSesion deserializes a stored instance, it sets Tipo to 2
 * before copying properties into Session by reflection. That way the getters return the values
 * loaded from the file rather than the Session being rebuilt, and Tipo goes back to 1 before the
 * instance is written again.
 */
namespace VelleLio.Base.View
{
    /// <summary>
    /// Strongly typed session values. With Tipo 1 getters read Session; any other Tipo reads the
    /// backing fields, which is used while restoring from the session file.
    /// </summary>
    public class SessionManager : SessionManagerBase
    {
        /// <summary>
        /// 1 reads from Session, 2 reads the fields; see RecuperarSesion.
        /// </summary>
        private int _tipo = 1;

        /// <summary>
        /// Tipo is public, so it is serialized into the session file along with the values, but
        /// recovery skips it when filling Session and assigns it explicitly instead.
        /// </summary>
        public int Tipo 
        {
            get { return _tipo; }
            // Unlike the other setters, this one never calls RegistrarSesion, so switching modes
            // touches neither Session nor the session file.
            set { _tipo = value; }
        }
        
        /// <summary>
        /// All properties below follow the same pattern: the getter depends on Tipo and the setter
        /// stores the field, writes Session and rewrites the session file.
        /// </summary>
        public string idSucursal
        {
            get 
            {
                // With Tipo 1 the backing field is ignored; if Session is empty, for example after
                // an application restart, ObtenerValorSesion first restores it from the file and
                // then reads this key, and with no HTTP context or session the result is null.
                if(this.Tipo == 1)
                {
                    // The cast expects a string; a non-string value under this key throws
                    // InvalidCastException.
                    return (string)this.ObtenerValorSesion("idSucursal");
                }
                else
                {
                    // Returns whatever the last set on this same instance stored, which is null if
                    // the property was never set on it.
                    return _idSucursal;
                }
            }
            set
            {
                // The field is assigned first so the value survives on this instance even when
                // RegistrarSesion finds no valid session; in that case it tries recovery and never
                // adds this value to Session, so a later Tipo 1 read will not return it.
                _idSucursal = value;
                // Each set rewrites the whole session file, so setting N properties writes the
                // file N times.
                this.RegistrarSesion("idSucursal", value, this);
            }
        }

        /// <summary>
        /// Null by default, so an instance read with Tipo 2 yields null for any property that was
        /// not set on it.
        /// </summary>
        private string _idSucursal;

        public string nombreUsuario
        {
            get
            {
                if (this.Tipo == 1)
                {
                    // The literal key must equal the property name, because recovery rebuilds
                    // Session keys from property names through reflection; if the two differ, the
                    // value is stored under one key and read back from another after a restore.
                    return (string)this.ObtenerValorSesion("nombreUsuario");
                }
                else
                {
                    return _nombreUsuario;
                }
            }
            set
            {
                _nombreUsuario = value;
                // Called with this instance as the object to persist, so one property change
                // writes a file containing every property value, not just this one.
                this.RegistrarSesion("nombreUsuario", value, this);
            }
        }

        private string _nombreUsuario;

        public string nombreEmpresa
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("nombreEmpresa");
                }
                else
                {
                    return _nombreEmpresa;
                }
            }
            set
            {
                _nombreEmpresa = value;
                // Same flow as idSucursal: field, then Session, then a full file rewrite for the
                // current SessionID.
                this.RegistrarSesion("nombreEmpresa", value, this);
            }
        }

        private string _nombreEmpresa;

        public string AssemblyDescription
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("AssemblyDescription");
                }
                else
                {
                    return _assemblyDescription;
                }
            }
            set
            {
                _assemblyDescription = value;
                // Stored per session like the others, even though the value does not depend on the
                // user.
                this.RegistrarSesion("AssemblyDescription", value, this);
            }
        }

        private string _assemblyDescription;

        public string idUsuario
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("idUsuario");
                }
                else
                {
                    return _idUsuario;
                }
            }
            set
            {
                _idUsuario = value;
                this.RegistrarSesion("idUsuario", value, this);
            }
        }

        private string _idUsuario;

        public string idBaseDatos
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("idBaseDatos");
                }
                else
                {
                    return _idBaseDatos;
                }
            }
            set
            {
                _idBaseDatos = value;
                // A set made during recovery on the deserialized instance runs this same call,
                // which is why RecuperarSesion guards against re-entry.
                this.RegistrarSesion("idBaseDatos", value, this);
            }
        }

        private string _idBaseDatos;

        public string filtroBasedatos
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("filtroBasedatos");
                }
                else
                {
                    return _filtroBasedatos;
                }
            }
            set
            {
                _filtroBasedatos = value;
                this.RegistrarSesion("filtroBasedatos", value, this);
            }
        }

        private string _filtroBasedatos;

        public string idEmpresa
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("idEmpresa");
                }
                else
                {
                    return _idEmpresa;
                }
            }
            set
            {
                _idEmpresa = value;
                this.RegistrarSesion("idEmpresa", value, this);
            }
        }

        private string _idEmpresa;

        /// <summary>
        /// This value is saved in plain text with the rest of the session in the SesionesActivas
        /// folder.
        /// </summary>
        public string cadenaConexion
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("cadenaConexion");
                }
                else
                {
                    // During recovery this field supplies the value that RecuperarSesion copies
                    // into Session under the key cadenaConexion.
                    return _cadenaConexion;
                }
            }
            set
            {
                _cadenaConexion = value;
                this.RegistrarSesion("cadenaConexion", value, this);
            }
        }

        private string _cadenaConexion;

        public string nombreSucursal
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("nombreSucursal");
                }
                else
                {
                    return _nombreSucursal;
                }
            }
            set
            {
                _nombreSucursal = value;
                // Like every setter here, a failure to write the file is swallowed inside
                // CrearActualizarArchivoSesion, so the set still succeeds in Session.
                this.RegistrarSesion("nombreSucursal", value, this);
            }
        }

        private string _nombreSucursal;

        public string filtroDistribuidor
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("filtroDistribuidor");
                }
                else
                {
                    return _filtroDistribuidor;
                }
            }
            set
            {
                _filtroDistribuidor = value;
                this.RegistrarSesion("filtroDistribuidor", value, this);
            }
        }

        private string _filtroDistribuidor;

        public string filtroGrupo
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("filtroGrupo");
                }
                else
                {
                    return _filtroGrupo;
                }
            }
            set
            {
                _filtroGrupo = value;
                this.RegistrarSesion("filtroGrupo", value, this);
            }
        }

        private string _filtroGrupo;

        public string currentDataBase
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("currentDataBase");
                }
                else
                {
                    return _currentDataBase;
                }
            }
            set
            {
                _currentDataBase = value;
                this.RegistrarSesion("currentDataBase", value, this);
            }
        }

        private string _currentDataBase;
        
        /// <summary>
        /// The Session key matches the property name exactly, including case.
        /// </summary>
        public string APPCOMPUTERID
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("APPCOMPUTERID");
                }
                else
                {
                    return _aPPCOMPUTERID;
                }
            }
            set
            {
                // Only the property name matters for keys; the field's own spelling never reaches
                // Session or the file.
                _aPPCOMPUTERID = value;
                this.RegistrarSesion("APPCOMPUTERID", value, this);
            }
        }

        private string _aPPCOMPUTERID;
        
		public string UsuarioJSON
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("UsuarioJSON");
                }
                else
                {
                    return _usuarioJSON;
                }
            }
            set
            {
                _usuarioJSON = value;
                // The value is already JSON text but is stored as a plain string, so in the
                // session file it is nested and escaped inside the serialized SessionManager.
                this.RegistrarSesion("UsuarioJSON", value, this);
            }
        }

        private string _usuarioJSON;

        public string UsuarioDemoJSON
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("UsuarioDemoJSON");
                }
                else
                {
                    return _usuarioDemoJSON;
                }
            }
            set
            {
                _usuarioDemoJSON = value;
                this.RegistrarSesion("UsuarioDemoJSON", value, this);
            }
        }

        private string _usuarioDemoJSON;

        public string ReciboActualJSON
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("ReciboActualJSON");
                }
                else
                {
                    return _reciboActualJSON;
                }
            }
            set
            {
                _reciboActualJSON = value;
                // Setting several of these JSON properties in a row deletes and rewrites the
                // session file once per assignment.
                this.RegistrarSesion("ReciboActualJSON", value, this);
            }
        }

        private string _reciboActualJSON;

        public string ListaBitacoraJSON
        {
            get
            {
                if (this.Tipo == 1)
                {
                    return (string)this.ObtenerValorSesion("ListaBitacoraJSON");
                }
                else
                {
                    return _listaBitacoraJSON;
                }
            }
            set
            {
                _listaBitacoraJSON = value;
                this.RegistrarSesion("ListaBitacoraJSON", value, this);
            }
        }

        /// <summary>
        /// Recovery copies every public property found by GetProperties except Tipo, so a new
        /// property added here becomes a Session key automatically and should follow the same
        /// getter, field and setter pattern with a matching key.
        /// </summary>
        private string _listaBitacoraJSON;
    }
}
