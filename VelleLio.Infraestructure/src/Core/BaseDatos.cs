/*
 * Holds the connection and location settings of one database as a data contract, so only members
 * marked DataMember are serialized. Most members simply store and return a field, but a few
 * getters compute their value: the server and database names come back trimmed,
 * ServidorWithoutSlash is derived from the server field, and esServidorSQL decides from the
 * server, login, password and database name together. The lower-case members in the indirection
 * region keep their own fields, apart from the similarly named upper-case ones.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VelleLio.Infraestructure.Core
{
    /// <summary>
    /// Data Contract para serailizar la entidad.
    /// </summary>
    [DataContract]
    public class BaseDatos
    {

        #region Variables Privadas
        /// <summary>
        /// Read only through NombreBaseDatos, whose getter trims it; the field starts as null, so
        /// that getter needs a value assigned first.
        /// </summary>
        private string _nombreBaseDatos;
        /// <summary>
        /// Backs Servidor and is also read directly by ServidorWithoutSlash and, through Servidor,
        /// by esServidorSQL, so a change here affects all three results.
        /// </summary>
        private string _servidor;
        private string _servidorWithoutSlash;
        private int _id;
        private string _login;
        private string _password;
        private string _urlImagen;
        private string _empresa;
        private string _grupo;
        private Boolean _completa;
        private Boolean _esServidorSQL;
        private string _versionActual;
        private string _versionAnterior;
        /// <summary>
        /// Created empty by the constructor, so an instance built with new starts with an empty
        /// list rather than null.
        /// </summary>
        private List<UsuarioSQL> conexionesActivas;
        private string _rutaFisica;
        private string _rutaLogica;
        private string _rutaBasesDatos;
        private string _rutaRespaldo;
        private string _rutaBaseSA;
        private String _imagen;
        
        private string _nombreEmpresa;
        private string _nombre;
        /// <summary>
        /// _login2, _password2 and _servidor2 back the lower-case login, password and servidor
        /// properties and are independent of _login, _password and _servidor.
        /// </summary>
        private string _login2;
        private string _password2;
        private string _servidor2;
        private string _sessionFactory;
        private string _factoryConfigPath;
        private string _transaccional;
        private string _rutaBase;

       

        #endregion

        #region Propiedades Publicas

        #region Propiedad UrlImagen

        /// <summary>
        /// Propiedad UrlImagen
        /// </summary>
        [DataMember]
        public string UrlImagen
        {
            set { _urlImagen = value; }
            get { return _urlImagen; }
        }

        #endregion

        #region Propiedad NombreBaseDatos

        /// <summary>
        /// Propiedad NombreBaseDatos 
        /// </summary>
        [DataMember]
        public string NombreBaseDatos
        {
            set { _nombreBaseDatos = value; }
            // Trims leading and trailing white space on every read while the stored field keeps
            // it, e.g. a value set as " ventas " is returned as "ventas".
            get { return _nombreBaseDatos.TrimEnd().TrimStart(); }
        }

        #endregion

        #region Propiedad Servidor

        /// <summary>
        /// Propiedad Servidor
        /// </summary>
        [DataMember]
        public string Servidor
        {
            set { _servidor = value; }
            // Trims on every read, so a server set to only spaces reads as "" and then counts as
            // empty in the esServidorSQL check.
            get { return _servidor.TrimEnd().TrimStart(); }
        }

        #endregion

        #region Propiedad ServidorWithoutSlash

        /// <summary>
        /// Propiedad ServidorWithoutSlash
        /// </summary>
        [DataMember]
        public string ServidorWithoutSlash
        {
            set { _servidorWithoutSlash = value; }
            // Removes every backslash from the server field and then trims, e.g. " SRV\SQL1 "
            // becomes "SRVSQL1"; the value comes from _servidor, not from _servidorWithoutSlash.
            get { return _servidor.Replace(@"\", "").TrimEnd().TrimStart(); }
        }

        #endregion

        #region Propiedad Id

        /// <summary>
        /// Propiedad Id
        /// </summary>
        [DataMember]
        public int Id
        {
            set { _id = value; }
            get { return _id; }
        }

        #endregion

        #region Propiedad Login

        /// <summary>
        /// Propiedad Login
        /// </summary>
        [DataMember]
        public string Login
        {
            set { _login = value; }
            get { return _login; }
        }

        #endregion

        #region Propiedad Password

        /// <summary>
        /// Propiedad Password
        /// </summary>
        [DataMember]
        public string Password
        {
            set { _password = value; }
            get { return _password; }
        }

        #endregion

        #region Propiedad Empresa

        /// <summary>
        /// Propiedad Empresa
        /// </summary>
        [DataMember]
        public string Empresa
        {
            set { _empresa = value; }
            get { return _empresa; }
        }

        #endregion

        #region Propiedad Grupo

        /// <summary>
        /// Propiedad Grupo
        /// </summary>
        [DataMember]
        public string Grupo
        {
            set { _grupo = value; }
            get { return _grupo; }
        }

        #endregion

        #region Propiedad Completa

        /// <summary>
        /// Propiedad Completa 
        /// </summary>
        [DataMember]
        public Boolean Completa
        {
            set { _completa = value; }
            get { return _completa; }
        }

        #endregion

        #region Propiedad VersionActual

        /// <summary>
        /// Versión actual de la base de datos
        /// </summary>
        [DataMember]
        public string VersionActual
        {
            set { _versionActual = value; }
            get { return _versionActual; }
        }

        #endregion

        #region Propiedad VersionAnterior

        /// <summary>
        /// Versión anterior de la base de datos
        /// </summary>
        [DataMember]
        public string VersionAnterior
        {
            set { _versionAnterior = value; }
            get { return _versionAnterior; }
        }

        #endregion

        #region Propiedad ConexionesActivas

        /// <summary>
        /// Conexiones Activas
        /// </summary>
        [DataMember]
        public List<UsuarioSQL> ConexionesActivas
        {
            set { conexionesActivas = value; }
            get { return conexionesActivas; }
        }

        #endregion

        #region Propiedad RutaFisica

        [DataMember]
        public string RutaFisica
        {
            set { _rutaFisica = value; }
            get { return _rutaFisica; }
        }

        #endregion

        #region Propiedad RutaLogica

        [DataMember]
        public string RutaLogica
        {
            set { _rutaLogica = value; }
            get { return _rutaLogica; }
        }

        #endregion

        #region Propiedad esServidorSQL

        /// <summary>
        /// Propiedad esServidorSQL
        /// </summary>
        [DataMember]
        public Boolean esServidorSQL
        {
            set { _esServidorSQL = value; }
            get
            {
                // Returns false only when the trimmed server, the login and the password are all
                // exactly "" and the trimmed database name is not, e.g. Servidor "  ", Login "",
                // Password "", NombreBaseDatos "local" gives false. A null Login or Password gives
                // true, since null does not equal "". Servidor is evaluated first, so its trimming
                // getter always runs.
                if (Servidor == "" && Login == "" && Password == "" && NombreBaseDatos != "")
                    return false;
                else
                    return true;
            }
        }

        #endregion

        #region Propiedad RutaBasesDatos

        [DataMember]
        public string RutaBasesDatos
        {
            set { _rutaBasesDatos = value; }
            get { return _rutaBasesDatos; }
        }
        #endregion

        #region Propiedad RutaRespaldo

        [DataMember]
        public string RutaRespaldo
        {
            set { _rutaRespaldo = value; }
            get { return _rutaRespaldo; }
        }
        #endregion

        #region Propiedad RutaBaseSA

        [DataMember]
        public string RutaBaseSA
        {
            set { _rutaBaseSA = value; }
            get { return _rutaBaseSA; }
        }
        #endregion
        #endregion

        #region Propiedad public indireccion
      
   
        /// <summary>
        /// The only member of this region marked DataMember, so it is the only one here included in
        /// data contract serialization.
        /// </summary>
        [DataMember]
    
    
        public string imagen
        {
            set
            {
                this._imagen = value;
            }
            get { return this._imagen; }
            
        }

        /// <summary>
        /// Not marked DataMember, so this and the following lower-case properties are left out when
        /// the class is serialized as a data contract.
        /// </summary>
        public string nombreEmpresa
        {
            set { this._nombreEmpresa = value; }

            get { return this._nombreEmpresa; }
        
        }
        
        public string nombre
        {

            set { this._nombre = value; }
            get { return this._nombre; }

        }

        /// <summary>
        /// Independent of Login: each has its own field, so writing one does not change what the
        /// other returns.
        /// </summary>
        public string login { 
        
            set { this._login2 = value; }

            get { return this._login2; }
        
        }

        public string password
        {
            set { this._password2 = value; }
            get { return this._password2; }
        }
 
        public string servidor
        {

            set { this._servidor2 = value; }

            get { return this._servidor2; }
        }

        public string sessionFactory
        {

            set { this._sessionFactory = value; }
            get { return this._sessionFactory; }



        }

        public string factoryConfigPath
        {

            set { this._factoryConfigPath = value; }
            get { return this._factoryConfigPath; }
        }


        public string transaccional {

            set
            {
                this._transaccional = value;
            }
            get
            {
                return this._transaccional;

            }
        
        
        
        
        
        
        
        
        }

        public string rutaBase { 

            set
            {

                this._rutaBase = value;
            }


            get {

                return this._rutaBase;

            
            }
        
        }



        #endregion

        #region Métodos Constructores

        /// <summary>
        /// Inicializar variables, constructor.
        /// </summary>
        public BaseDatos()
        {
            // Deserialization through DataContractSerializer does not call constructors, so a
            // deserialized instance gets this list only from the serialized data.
            this.conexionesActivas = new List<UsuarioSQL>();
        }
        #endregion
    }
}
