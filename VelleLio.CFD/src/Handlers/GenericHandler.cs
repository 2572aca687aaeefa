/*
 * Exposes the document types registered in the application's documentos configuration section.
 * DocumentoConfig loads that section once into a static DocumentoConfigCollection keyed by short
 * name. It offers lookup by short name, by numeric id, or of the whole table. CrearInstancia then
 * builds a DocumentoBase from the stored Type.
 */
using System;

namespace VelleLio.CFD.Handlers
{
    #region DocumentoConfigCollection
    /// <summary>
    /// Undocumented
    /// </summary>
    public class DocumentoConfigCollection : System.Collections.Hashtable
    {
        /// <summary>
        /// Undocumented
        /// </summary>
        public DocumentoConfig ItemById(int iId)
        {
            // This is a linear scan over every key; if two entries share an Id, whichever one the
            // Hashtable enumerates first is returned, and that order is not defined.
            foreach (string key in this.Keys)
            {
                if (((DocumentoConfig)this[key]).Id.Equals(iId))
                {
                    return (DocumentoConfig)this[key];
                }
            }
            // No match returns null rather than throwing, unlike the short-name lookup.
            return null;
        }
    }
    #endregion
    #region DocumentoConfig
    /// <summary>
    /// Undocumented
    /// </summary>
    public class DocumentoConfig : IComparable
    {
        private string _nombre;
        private string _nombreCorto;
        private Type _tipo;
        private int _id;

        /// <summary>
        /// Undocumented
        /// </summary>
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public string NombreCorto
        {
            get { return _nombreCorto; }
            set { _nombreCorto = value; }
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public Type Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Loaded once, on first use of the class, from whatever the section's handler builds; if
        /// the section is absent, GetSection returns null and the lookups below fail with a null
        /// reference.
        /// </summary>
        private static DocumentoConfigCollection config = (DocumentoConfigCollection)System.Configuration.ConfigurationManager.GetSection("documentos");


        /// <summary>
        /// Undocumented
        /// </summary>
        public static DocumentoConfig ObtenerDocumento(string strNombreCorto)
        {
            // An unknown short name throws ArgumentException, with the name passed as the
            // parameter-name argument.
            if (!config.ContainsKey(strNombreCorto))
            {
                throw new ArgumentException("No se encontró el tipo de Documento solicitado", strNombreCorto);
            }
            return (DocumentoConfig)config[strNombreCorto];
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public static DocumentoConfig ObtenerDocumento(int iId)
        {
            return config.ItemById(iId);
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public static DocumentoConfigCollection ObtenerDocumentos()
        {
            return config;
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public DocumentoConfig(string strNombre, string strNombreCorto, int iId, Type tTipo)
        {
            // Rejecting a null type here means CrearInstancia always has a Type; the handler
            // passes null when Assembly.GetType finds no type of that name.
            if (tTipo == null)
            {
                throw new ArgumentException("No se pudo cargar el tipo de documento " + strNombre);
            }
            this._nombre = strNombre;
            this._nombreCorto = strNombreCorto;
            this._tipo = tTipo;
            this._id = iId;
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public int CompareTo(object oObj)
        {
            // Throws InvalidCastException for an argument that is not a DocumentoConfig; ordering
            // is by Id only.
            DocumentoConfig other = (DocumentoConfig)oObj;
            return this.Id.CompareTo(other.Id);
        }

        /// <summary>
        /// Undocumented
        /// </summary>
        public Documentos.DocumentoBase CrearInstancia()
        {
            // Needs a public parameterless constructor on the configured type, and the type must
            // derive from DocumentoBase or the cast fails.
            return (Documentos.DocumentoBase)Activator.CreateInstance(this._tipo);
        }
    }
    #endregion
}
