using System;
using System.Collections.Generic;
using System.Web;
using System.Reflection;
using System.IO;
using VelleLio.Base.View;

/// <summary>
/// Keeps session values in HttpContext.Current.Session and mirrors them to a JSON file per session
/// ID so they can be rebuilt after an application restart.
/// </summary>
public abstract class SessionManagerBase
{

#region Campos

    private int _numeroIntentos;
    private bool _recuperandoSesion;

#endregion

#region Métodos (Publicos)

    /// <summary>
    /// Registra la sesión en la colección Session.Current y si se proporciona
    /// un objeto de tipo SessionManager lo almacena en \SesionesActivas
    /// </summary>
    /// <param name="nombreSesion">Nombre de la sesión</param>
    /// <param name="valor">valor de la sesión</param>
    /// <param name="sm">Objeto de tipo SessionManager con los valores de la sesión</param>
    public void RegistrarSesion(string nombreSesion, object valor, SessionManager sm)
    {
        // Verificar primero si la sesión es activa
        if(EsSesionValida())
        {
            // Eliminar (de existir, sino ignora) el valor actual de la sesión y registrar el valor recibido
            HttpContext.Current.Session.Remove(nombreSesion);
            // Remove before Add so the key holds only the latest value.
            HttpContext.Current.Session.Add(nombreSesion, valor);

            // Guardar el objeto de la sesión en la carpeta \SesionesActivas
            this.CrearActualizarArchivoSesion(sm);
        }
        else
        {
            // Si la sesión no es valida por un reset de aplicación se inicia el proceso
            //  de recuperación de la sesión tomando el archivo de sesión
            if(RecuperarSesion())
            {
                // Consultar el valor de la sesión recuperada
                ObtenerValorSesion(nombreSesion);
            }
        }
    }
 
#endregion

#region Métodos (Privados)

    /// <summary>
    /// Errors are swallowed; a file that cannot be deleted is left for the next write to overwrite.
    /// </summary>
    private void BorrarArchivoSesion()
    {
        try
        {
            // Especificar la ruta donde se guarda el archivo de la sesión y eliminarlo
            string rutaArchivoSesion = AppDomain.CurrentDomain.BaseDirectory + "SesionesActivas\\" + HttpContext.Current.Session.SessionID + ".smgr";
            if (File.Exists(rutaArchivoSesion))
            {
                File.Delete(rutaArchivoSesion);
            }
        }
        catch 
        {
        }
    }

    /// <summary>
    /// Crea o actualiza el SessionManaer
    /// </summary>
    /// <param name="sm"></param>
    public void CrearActualizarArchivoSesion(SessionManager sm)
    {
        // Cada vez que se guarda el archivo de sesión borrarlo para evitar
        //  una actualización de archivo que pudiera generar excepciones
        BorrarArchivoSesion();
                      
        // Any failure here is ignored, so the file may be missing or stale without the caller
        // knowing.
        try
        {
            // Especificar la ruta donde se guarda el archivo de la sesión y crearlo
            string rutaArchivoSesion = AppDomain.CurrentDomain.BaseDirectory + "SesionesActivas\\" + HttpContext.Current.Session.SessionID + ".smgr";

            // Crear el campo y serializar la información de la sesión
            FileStream fs = new FileStream(rutaArchivoSesion, FileMode.OpenOrCreate, FileAccess.Write);
            StreamWriter writer = new StreamWriter(fs);

            // The whole SessionManager is serialized, so every public property, Tipo included,
            // ends up in the file.
            string sesionJson = JsonManager.ConvertObjectToJSON(sm, "");

            // Escribir la información en el archivo
            writer.WriteLine(sesionJson);

            // Cerrar y actualizar el archivo
            writer.Dispose();
            // Dispose already closes the writer and the stream; the second call changes nothing.
            writer.Close();
        }
        catch
        {
            // Ignorar
        }
    }
 
    /// <summary>
    /// Obtiene el valor de la sesión seleccionada
    /// </summary>
    /// <param name="nombreSesion"></param>
    /// <returns></returns>
    public object ObtenerValorSesion(string nombreSesion)
    {
        object resultado = null;

        try
        {
            // With no HTTP context or session the method returns null.
            if(this.EsSesionValida() == true)
            {
                // Proceder a buscar la información estándar y en caso de
                //  no encontrarla procede a regenerar la sesión usando la información
                //  del archivo almacenado en la sesión.
                if (HttpContext.Current.Session.Keys.Count > 0)
                {
                    resultado = HttpContext.Current.Session[nombreSesion];
                }
                else
                {
                    if (this.RecuperarSesion())
                    {
                        // Reads the value once after recovery; null if the file gave no such key.
                        resultado = HttpContext.Current.Session[nombreSesion];
                    }
                    else
                    {
                        resultado = null;
                    }
                }
            }
        }
        catch(StackOverflowException)
        {
            resultado = null;
        }

        return resultado;
    }
 
    /// <summary>
    /// Recupera la sesión a partir del archivo de sesión almacenado, es
    /// llamada en circunstancias muy esporádicas
    /// </summary>
    public bool RecuperarSesion()
    {
        bool resultado;

        try
        {
            // Especificar la ruta donde se guarda el archivo de la sesión
            string rutaArchivoSesion = AppDomain.CurrentDomain.BaseDirectory + "SesionesActivas\\" + HttpContext.Current.Session.SessionID + ".smgr";

            // Proceder a recuperar la sesión del usario
            if (File.Exists(rutaArchivoSesion))
            {
                // Guard against re-entry: restoring fires property setters that can call back into
                // recovery, which then just reports success.
                if (!this._recuperandoSesion)
                {
                    _recuperandoSesion = true;

                    // Abrir el archivo con la información de la sesión
                    FileStream fs = new FileStream(rutaArchivoSesion, FileMode.Open, FileAccess.Read);
                    StreamReader reader = new StreamReader(fs);

                    // Leer la información
                    string sesionAlmacenada = reader.ReadToEnd();

                    // Cerrar el archivo de lectura
                    reader.Close();
                    reader.Dispose();

                    // Des-serializar la información de la sesión
                    SessionManager sessionSerializada = (SessionManager)JsonManager.ConvertJsonToObject(typeof(SessionManager), sesionAlmacenada);

                    // Proceder a limpiar y llenar las sesiones actuales
                    sessionSerializada.Tipo = 2;
                    // Tipo is 2 while the properties are read so the getters return their fields
                    // instead of reading Session.
                    HttpContext.Current.Session.Clear();
                    foreach (PropertyInfo prop in sessionSerializada.GetType().GetProperties())
                    {
                        if (prop.Name != "Tipo")
                        {
                            // Each property except Tipo becomes a Session key with the same name.
                            HttpContext.Current.Session.Add(prop.Name, prop.GetValue(sessionSerializada, null));
                        }
                    }

                    // Actualizar el archivo de la sesión actual
                    sessionSerializada.Tipo = 1;
                    this.CrearActualizarArchivoSesion(sessionSerializada);

                    // Retorar información válida
                    _recuperandoSesion = false;
                    resultado = true;
                }
                else
                {
                    // A recovery already in progress counts as success.
                    resultado = true;
                }
            }
            else
            {
                resultado = false;
            }
        }
        catch
        {
            // Any error, including a malformed file, reports failure; the re-entry flag is
            // reset on this path.
            _recuperandoSesion = false;
            resultado = false;
        }

        return resultado;
    }
 
    /// <summary>
    /// Retorna verdadero o falso dependiendo si la sesión
    /// es válida, basica y rápida :) 
    /// </summary>
    /// <returns></returns>
    private bool EsSesionValida()
    {
        if (HttpContext.Current != null)
        {
            if (HttpContext.Current.Session != null)
            {
                return true;
            }
        }
        
        return false;
    }

 
#endregion

}
