/*
 * Static helpers that write, read and delete files in the application's per-user isolated store.
 * Each operation first calls CanAccesStorage as a probe, then opens its own store inside a using
 * block, so no store handle is kept between calls. Writes delete any file of the same name before
 * creating a new one. Error handling differs by method: the text write, text read and single
 * delete swallow failures, while the binary write and the folder cleanup let them reach the
 * caller.
 */
using System;
using System.Windows;
using System.IO.IsolatedStorage;
using System.IO;

namespace VelleLio.Silverlight.Base
{
    ///<summary>Opercaiones del almacenamiento aislado de silverlight</summary>
    public class IsolatedStorage
    {
        ///<summary>graba un archivo de almacenamiento aislado dentro de silverlight</summary>
        ///<param name="datos">Datos String a gravar</param>
        ///<param name="nombreArchivo">Nombre del archivo</param>
        public static void GrabarArchivo(string datos, string nombreArchivo)
        {
            // Every exception is swallowed, so the caller cannot tell whether the file was
            // written; a refused quota increase does not stop the write.
            try
            {
                // When the store is unreachable, CanAccesStorage shows a message box and returns
                // false, so the write is skipped with no further signal.
                if (CanAccesStorage())
                {
                    IsolatedStorageFile misDocsIsolated = IsolatedStorageFile.GetUserStoreForApplication();
                    using (misDocsIsolated)
                    {
                        long espacioActual = misDocsIsolated.AvailableFreeSpace;
                        long incremento = 20971520;
                        // Below 5,242,880 bytes (5 MiB) of free space, the method asks for
                        // 20,971,520 more bytes; a 1 MiB quota with 0.5 MiB free would become 21
                        // MiB if granted. The return value of IncreaseQuotaTo is ignored.
                        if (espacioActual < (1048576*5))
                        {
                            try
                            {
                                misDocsIsolated.IncreaseQuotaTo(misDocsIsolated.Quota + incremento);
                            }
                            catch (IsolatedStorageException)
                            {
                            }
                        }
                        // Releases the handle used for the quota check; a new store is opened
                        // below for the actual write.
                        misDocsIsolated.Dispose();
                    }
                    using (misDocsIsolated = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // Removing the old file first means the result holds only datos, never
                        // leftover bytes from a longer previous file.
                        if (misDocsIsolated.FileExists(nombreArchivo))
                        {
                            misDocsIsolated.DeleteFile(nombreArchivo);
                        }
                        using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(nombreArchivo, FileMode.Create, misDocsIsolated))
                        {
                            // StreamWriter with no encoding argument writes UTF-8.
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.Write(datos);
                                // Close flushes the writer's buffer into fs before fs itself is
                                // disposed.
                                sw.Close();
                            }
                        }
                    }
                }
            }
            catch(Exception Ex)
            {
                
            }
        }
        /// <summary>
        /// Guarda un documento de imagen o algo tipo binario
        /// </summary>
        public static void GrabarArchivo(FileStream datos, string nombreArchivo)
        {
            try
            {
                if (CanAccesStorage())
                {
                    using (IsolatedStorageFile misDocsIsolated = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (misDocsIsolated.FileExists(nombreArchivo))
                        {
                            misDocsIsolated.DeleteFile(nombreArchivo);
                        }
                        using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(nombreArchivo, FileMode.Create, misDocsIsolated))
                        {
                            // A null datos still leaves an empty file, because the old file was
                            // already deleted and FileMode.Create made a new one.
                            if (datos != null)
                            {
                                // Copies from datos' current position in 4096-byte chunks until
                                // Read returns 0; 10,000 bytes go as 4096, 4096 and 1808. datos is
                                // neither rewound nor closed, so the caller keeps ownership of it.
                                byte[] buffer = new byte[4096];
                                int leidos;
                                while ((leidos = datos.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    fs.Write(buffer, 0, leidos);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // The caller learns of an IO or quota error instead of finding the file missing or partial.
                throw;
            }
        }

        /// <summary>
        /// Returns true when opening the store and reading Quota and AvailableFreeSpace succeed. An
        /// IsolatedStorageException shows a message box and yields false; any other exception
        /// propagates. Every helper calls this, so each failed call shows the message again.
        /// </summary>
        public static bool CanAccesStorage()
        {
            try
            {
                using (IsolatedStorageFile varIFS = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    string usado = (varIFS.Quota - varIFS.AvailableFreeSpace).ToString();
                    string disponible = varIFS.AvailableFreeSpace.ToString();
                    string total = varIFS.Quota.ToString();
                }
                return true;
            }
            catch (IsolatedStorageException isoex)
            {
                MessageBox.Show("No se tiene acceso al Almacenamiento Aislado de Silverlight, favor de revisar la configuración del plugin de Silverlight.");
                return false;
            }
        }

        ///<summary>Lee un archivo en el almcaenamiento aislado de silverlight</summary>
        ///<param name="nombreArchivo">Nombre del archivo</param>
        ///<returns>regresa una cadena con el archivo del storage</returns>
        public static string LeerArchivo(string nombreArchivo)
        {
            try
            {
                // Starting empty makes a missing file return "" rather than null.
                string readString = string.Empty;
                if (CanAccesStorage())
                {
                    using (IsolatedStorageFile misDocsIsolated = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (misDocsIsolated.FileExists(nombreArchivo))
                        {
                            using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(nombreArchivo, FileMode.Open, misDocsIsolated))
                            {
                                // StreamReader detects a byte-order mark and otherwise reads
                                // UTF-8, matching the text writer above.
                                using (StreamReader sr = new StreamReader(fs))
                                {
                                    readString = sr.ReadToEnd();
                                }
                            }
                        }
                    }
                    // An empty file, a missing file, no store access and any caught error all
                    // return "", so callers cannot tell these cases apart.
                    return readString;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Lee un archivo en el almcaenamiento aislado de silverlight
        /// </summary>
        /// <param name="nombreArchivo">Nombre del archivo</param>
        public static byte[] LeerArchivoByte(string nombreArchivo)
        {
            byte[] byArchivo = null;
            // Unlike the text reader this method has no try block, so errors from opening the
            // store or file reach the caller.
            if (CanAccesStorage())
            {
                using (IsolatedStorageFile misDocsIsolated = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (misDocsIsolated.FileExists(nombreArchivo))
                    {
                        using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(nombreArchivo, FileMode.Open, misDocsIsolated))
                        {
                        }
                    }
                }
            } 
            return byArchivo;
        }
        ///<summary>
        ///Borra los archivos del storage aislado por si se ocupa
        ///</summary>
        public static void LimpiarCarpetaAlmacenamiento()
        {
            try
            {
                if (CanAccesStorage())
                {
                    using (IsolatedStorageFile misDocsIsolated = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // GetFileNames with no pattern lists only files at the store's root;
                        // subdirectories and their contents are left in place.
                        string[] archivos = misDocsIsolated.GetFileNames();
                        foreach (string archivo in archivos)
                        {
                            misDocsIsolated.DeleteFile(archivo);
                        }
                    }
                }
            }
            catch
            {
                // A failure partway through the loop leaves the remaining files in place and
                // reaches the caller.
                throw;
            }
        }

        ///<summary>Borra un Archivo que se le pase en el almacenamiento aislado</summary>
        ///<param name="nombreArchivo">nombre del Archivo</param>
        public static void BorrarArchivo(string nombreArchivo)
        {
            try
            {
                if (CanAccesStorage())
                {
                    using (IsolatedStorageFile misDocsIsolated = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // A name that does not exist is a no-op, and any error during deletion is
                        // swallowed by the empty catch.
                        if (misDocsIsolated.FileExists(nombreArchivo))
                        {
                            misDocsIsolated.DeleteFile(nombreArchivo);
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
