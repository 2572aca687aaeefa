/*
 * Holds plain data for countries, states, municipalities, messages and database groups, plus
 * PostedFile, which wraps an uploaded stream and writes it to disk. The types marked DataContract
 * serialize only their DataMember properties; Mensaje and PostedFile have no such attributes. Pais
 * supplies the file names that data-access code loads records from, and an Estado points to its
 * Pais. PostedFile.SaveAs copies the wrapped stream through CopyStream, which closes the
 * destination file, while the source stream stays open until Dispose is called.
 */
namespace VelleLio.Infraestructure.Core
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    
    #region Pais
    /// <summary>
    /// Country record. MunicipiosNombreArchivo is the file MunicipioDAO loads municipality records
    /// from; the states and cities file names are carried the same way.
    /// </summary>
    [DataContract]
    public class Pais
    {
        #region Declaraciones Locales
        private int _id;
        private int _clave;
        private string _nombre;
        private string _abreviacionCP;        
        private string _estadosNombreArchivo;
        private string _municipiosNombreArchivo;
        private string _ciudadesNombreArchivo;
        #endregion        

        #region Propiedades
        [DataMember]
        public Int32 Id { get { return _id; } set { _id = value; } }
        [DataMember]
        public int Clave { get { return _clave; } set { _clave = value; } }
        [DataMember]
        public string Nombre { get { return _nombre; } set { _nombre = value; } }
        [DataMember]
        public string AbreviacionCP { get { return _abreviacionCP; } set { _abreviacionCP = value; } }        
        [DataMember]
        public string EstadosNombreArchivo { get { return _estadosNombreArchivo; } set { _estadosNombreArchivo = value; } }
        [DataMember]
        public string MunicipiosNombreArchivo { get { return _municipiosNombreArchivo; } set { _municipiosNombreArchivo = value; } }
        [DataMember]
        public string CiudadesNombreArchivo { get { return _ciudadesNombreArchivo; } set { _ciudadesNombreArchivo = value; } }
        #endregion               
    }
    #endregion    

    #region Mensaje
    /// <summary>
    /// Message between two users, identified by their numeric ids, with the sender's display name.
    /// </summary>
    public class Mensaje
    {
        #region Declaraciones Locales
        private int _id;        
        private string _texto;
        private int _usuarioEnvia;
        private int _usuarioRecibe;
        private string _nombreUsuarioEnvia;
        private string _nombreUsuarioRecive;
        #endregion

        #region Propiedades
        public Int32 Id { get { return _id; } set { _id = value; } }
        public string Texto { get { return _texto; } set { _texto = value; } }
        public int UsuarioEnvia { get { return _usuarioEnvia; } set { _usuarioEnvia = value; } }
        public int UsuarioRecive { get { return _usuarioRecibe; } set {_usuarioRecibe=value;} }
        public string NombreUsuarioEnvia { get { return _nombreUsuarioEnvia; } set { _nombreUsuarioEnvia = value; } }
        #endregion

        #region Constructores
        public Mensaje() { }
        /// <summary>
        /// Assigns through the properties, so it sets the same fields as the setters.
        /// </summary>
        public Mensaje(int id, string texto, int usuarioEnvia, int usuarioRecibe, string nombreUsuarioEnvia)
        {
            Id = id;
            Texto = texto;
            UsuarioEnvia = usuarioEnvia;
            UsuarioRecive = usuarioRecibe;
            NombreUsuarioEnvia = nombreUsuarioEnvia;
        }        
        #endregion

    }
    #endregion

    #region Estado
    /// <summary>
    /// State record. MunicipioDAO matches Clave against each municipality record's estado element
    /// and reads the file name from Pais, so Pais must be set for a postal-code lookup.
    /// </summary>
    [DataContract]
    public class Estado
    {
        #region Declaraciones Locales
        private int _id;
        private int _clave;
        private string _nombre;
        private Pais _pais;
        private string _subClave;
        private string _abreviacion;
        private string _rango1;
        private string _rango2;
        #endregion

        #region Propiedades
        [DataMember]
        public Int32 Id { get { return _id; } set { _id = value; } }
        [DataMember]
        public int Clave { get { return _clave; } set { _clave = value; } }
        [DataMember]
        public string Nombre { get { return _nombre; } set { _nombre = value; } }
        [DataMember]
        public VelleLio.Infraestructure.Core.Pais Pais { get { return _pais; } set { _pais = value; } }
        [DataMember]
        public string Abreviacion { get { return _abreviacion; } set { _abreviacion = value; } }
        [DataMember]
        public string SubClave { get { return _subClave; } set {_subClave=value;} }
        [DataMember]
        public string Rango1 { get { return _rango1; } set { _rango1 = value; } }
        [DataMember]
        public string Rango2 { get { return _rango2; } set { _rango2 = value; } }
        #endregion
    }
    #endregion

    /// <summary>
    /// Couples a file name with the stream of its contents so the upload can be written to a path.
    /// </summary>
    public class PostedFile
    {
        #region declaraciones locales
        string _fileName;
        Stream _file;
        #endregion

        #region Constructor
        public PostedFile() { }
        #endregion

        #region propiedades
        public string FileName { get { return _fileName; } set { _fileName = value; } }
        public Stream FileFisic { get { return _file; } set { _file = value; } }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Reads from the stream's current position without rewinding, so a stream that was already
        /// read writes an empty or partial file. File.Create overwrites any existing file at path.
        /// </summary>
        public void SaveAs(string path)
        {
            using (var outputStream = File.Create(path))
            {
                PostedFile.CopyStream(this.FileFisic, outputStream);
            }

            // If the new file is read-only, it is reset to Normal, which also clears every other
            // attribute on it.
            if ((File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(path, FileAttributes.Normal);
            }
        }

        /// <summary>
        /// Writes a stream to a new file one byte at a time through Write, in place of the buffered
        /// CopyStream.
        /// </summary>
        private void SaveStreamToFile(Stream stream, string filename)
        {
            using (Stream output = File.Create(filename))
            {
                Write(stream, output);
            }
        }

        /// <summary>
        /// ReadByte returns -1 only at end of stream, so every byte up to that point is copied.
        /// </summary>
        private void Write(Stream from, Stream to)
        {
            for (int a = from.ReadByte(); a != -1; a = from.ReadByte())
            {
                to.WriteByte((byte)a);
            }

        }

        /// <summary>
        /// Copies in 8 KB chunks until Read returns 0. For a 20000-byte input, the reads return
        /// 8192, 8192 and 3616 bytes, then 0.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8192];

            int readCount;
            while ((readCount = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, readCount);
            }
            // Closes the output, so a caller cannot keep writing to it after the copy. The input
            // is left open.
            output.Close();
            output.Dispose();
        }


        /// <summary>
        /// Releases the wrapped stream when one is set. FileFisic still refers to the closed stream
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            if (FileFisic != null)
            {
                FileFisic.Close();
                FileFisic.Dispose();
            }
            
        
        }
        #endregion
    }

    #region Municipio
    /// <summary>
    /// Municipality record. MunicipioDAO fills both Id and Clave from the same municipio element.
    /// </summary>
    [DataContract]
    public class Municipio
    {
        #region Declaraciones locales
        private int _id;
        private int _clave;
        private string _nombre;       
        #endregion

        #region Constructor
        public Municipio() { }
        #endregion

        #region propiedades
        [DataMember]
        public Int32 Id { get { return _id; } set { _id = value; } }
        [DataMember]
        public int Clave { get { return _clave; } set { _clave = value; } }
        [DataMember]
        public string Nombre { get { return _nombre; } set { _nombre = value; } }        
        #endregion

    }
    #endregion
   
    #region GrupoBaseDatos
    /// <summary>
    /// Named group of BaseDatos entries. The lower-case property names are used as the serialized
    /// member names.
    /// </summary>
    [DataContract]
    public class GrupoBaseDatos
    {       
        private string _grupo;
        private List<BaseDatos> _basesdedatos;

        [DataMember]
        public string grupo { get { return _grupo; } set { _grupo = value; } }

        [DataMember]
        public List<BaseDatos> basesdedatos { get { return _basesdedatos; } set { _basesdedatos = value; } }
    }
    #endregion   
}
