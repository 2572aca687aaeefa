using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using VelleLio.Base.Handlers;
using VelleLio.Base.Sockets;
using VelleLio.Base.View;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Infraestructure.Data;

namespace VelleLio.Infraestructure.Services
{
    /// <summary>
    /// Export and import of the database's tables and catalogues as CSV, over TablaSistemaDAO: a table's rows go to a
    /// CSV text (a header line with the columns, then one line per row), several tables to a zip of CSV files, and a
    /// CSV goes back into its table row by row. ErrorLog and Registros tell what an import did.
    /// </summary>
    public class ServiciosTablaSistema : IServiciosTablaSistema
    {
        /// <summary>The tables of the catalogues TablaSistemaDAO.ObtenerDatosSelectivosTabla exports, by catalogue number.</summary>
        private static readonly Dictionary<int, string> TablasCatalogo = new Dictionary<int, string>
        {
            { 1, "tblArticulos" }, { 2, "tblClientes" }, { 3, "tblProveedores" }, { 8, "tblCuentasContables" }
        };

        private readonly TablaSistemaDAO _DAO;

        public ServiciosTablaSistema(TablaSistemaDAO dao)
        {
            _DAO = dao;
        }

        public bool Predefinido { get; set; }
        public string ErrorLog { get; set; }
        public string Registros { get; set; }

        public DataTable ObtenerColumnasTodasTablas(string Conn) { return _DAO.ObtenerColumnasTodasTablas(Conn); }
        public IList<TablaSistema> BuscarTablas(string connectionString = "") { return _DAO.BuscarTablas(connectionString); }
        public DataTable ObtenerColumnas(string Conn, TablaSistema entity) { return _DAO.ObtenerColumnas(Conn, entity); }
        public bool ExisteTabla(string conn, string nombreTabla) { return _DAO.ExisteTabla(conn, nombreTabla); }
        public DataTable ObtenerTablasRelacionadas(string connectionString) { return _DAO.ObtenerTablasRelacionadas(connectionString); }

        public string CrearArchivoCSVContenidoTabla(TablaSistema entity)
        {
            return Csv(_DAO.ObtenerDatosTabla(entity), null, ",");
        }

        /// <summary>The catalogue's export (TablaSistemaDAO's layout for it), with the columns and delimiter given.</summary>
        public string CrearArchivoCSVContenidoTablaLayout(TablaSistema entity, int catalogo, ArrayList LayoutColumnas, string delimeterColCSV)
        {
            return Csv(_DAO.ObtenerDatosSelectivosTabla(entity, catalogo), LayoutColumnas, string.IsNullOrEmpty(delimeterColCSV) ? "," : delimeterColCSV);
        }

        /// <summary>A zip (in CFD\Temp\ of the application) with one CSV per table; esCatalogo "true" or "1" exports the catalogue's layout.</summary>
        public string ObtenerArchivoTabla(IList<TablaSistema> tablas, string esCatalogo, int catalogo)
        {
            var settings = (PathSettings)ConfigurationManager.GetSection("pathSettings");
            var carpeta = (settings == null ? AppDomain.CurrentDomain.BaseDirectory : settings.SystemUrl) + "CFD\\Temp\\";
            Directory.CreateDirectory(carpeta);
            var rutaZip = carpeta + ObtenerNombreRandom() + ".zip";
            bool layout = esCatalogo == "1" || string.Equals(esCatalogo, "true", StringComparison.OrdinalIgnoreCase);
            using (var zip = new ZipFile(Encoding.UTF8))
            {
                foreach (var tabla in tablas)
                    zip.AddEntry(tabla.Nombre + ".csv", layout ? CrearArchivoCSVContenidoTablaLayout(tabla, catalogo, null, ",") : CrearArchivoCSVContenidoTabla(tabla), Encoding.UTF8);
                zip.Save(rutaZip);
            }
            return rutaZip;
        }

        public string ObtenerNombreRandom()
        {
            return Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
        }

        /// <summary>
        /// Loads the CSV in entity.ContenidoTabla (a header line with the table's columns, then its rows) into the table:
        /// each row is added, updated by its id (the first column), or either, as tipoAccion says.
        /// </summary>
        public void CargarContenidoTabla(TablaSistema entity, EnumTipoAccionImportarTabla tipoAccion)
        {
            Cargar(entity, tipoAccion, null);
        }

        public void CargarPredefinidoTabla(TablaSistema entity)
        {
            Predefinido = true;
            Cargar(entity, EnumTipoAccionImportarTabla.Agregar, null);
        }

        /// <summary>
        /// Imports a catalogue (1 articles, 2 customers, 3 suppliers, 8 accounts) from a CSV file with its table's columns,
        /// reporting the progress through the socket server: the rows already there are deleted first unless
        /// noEliminarRegistros (then rows are added or updated by id), and SoloEliminarRegistros only deletes them.
        /// </summary>
        public void ImportarCatalogo(int tipoCatalogo, string csvFile, SocketImportacionCatalogo _socket = null, string fechaAplicacion = "", bool noEliminarRegistros = false, bool SoloEliminarRegistros = false)
        {
            string tabla;
            if (!TablasCatalogo.TryGetValue(tipoCatalogo, out tabla))
                throw new ArgumentException("No se conoce el catálogo " + tipoCatalogo + ".", "tipoCatalogo");
            if (!SoloEliminarRegistros && !File.Exists(csvFile))
                throw new FileNotFoundException("No se encontró el archivo a importar.", csvFile);
            var entity = new TablaSistema { Nombre = tabla };
            if (!noEliminarRegistros)
            {
                _DAO.ExecuteNonQuery("delete from dbo.[" + tabla + "]", null);
                Avisar(_socket, tabla, "Registros anteriores eliminados.", SoloEliminarRegistros ? 100 : 0);
            }
            if (SoloEliminarRegistros) return;
            entity.ContenidoTabla = File.ReadAllText(csvFile);
            Cargar(entity, noEliminarRegistros ? EnumTipoAccionImportarTabla.AgregarYActualizar : EnumTipoAccionImportarTabla.Agregar, _socket);
        }

        private static void Avisar(SocketImportacionCatalogo socket, string tabla, string mensaje, int porcentaje)
        {
            if (socket != null)
                socket.EnviarDatos(JsonManager.ConvertObjectToJSON(new SocketMessage { TituloActividad = "Importación de " + tabla, Message = mensaje, Porcentage = porcentaje }));
        }

        private void Cargar(TablaSistema entity, EnumTipoAccionImportarTabla tipoAccion, SocketImportacionCatalogo socket)
        {
            var lineas = LeerCsv(entity.ContenidoTabla ?? "");
            if (lineas.Count == 0)
                throw new InvalidDataException("El contenido a importar no tiene encabezado.");
            var columnas = lineas[0];
            var tabla = _DAO.ObtenerTablaVacia(entity);
            var faltantes = columnas.Where(c => !tabla.Columns.Contains(c)).ToList();
            if (faltantes.Count > 0)
                throw new InvalidDataException("La tabla " + entity.Nombre + " no tiene las columnas " + string.Join(", ", faltantes) + ".");
            var existentes = new HashSet<string>();
            if (tipoAccion == EnumTipoAccionImportarTabla.AgregarYActualizar)
                foreach (DataRow r in _DAO.ObtenerDatosTabla(entity).Rows) existentes.Add(Convert.ToString(r[0]));
            var errores = new StringBuilder();
            int cargados = 0;
            for (int i = 1; i < lineas.Count; i++)
            {
                try
                {
                    var renglon = tabla.NewRow();
                    for (int c = 0; c < columnas.Length; c++)
                    {
                        var texto = c < lineas[i].Length ? lineas[i][c] : "";
                        var tipo = tabla.Columns[columnas[c]].DataType;
                        renglon[columnas[c]] = texto == "" && tipo != typeof(string) ? DBNull.Value : Convert.ChangeType(texto, tipo, CultureInfo.InvariantCulture);
                    }
                    bool actualizar = tipoAccion == EnumTipoAccionImportarTabla.Actualizar ||
                                      tipoAccion == EnumTipoAccionImportarTabla.AgregarYActualizar && existentes.Contains(lineas[i][0]);
                    if (actualizar)
                        _DAO.ActualizarRegistroTabla(entity, renglon, string.Join(",", columnas));
                    else
                        _DAO.InsertarRegistroTabla(entity, renglon, string.Join(",", columnas), Predefinido);
                    cargados++;
                }
                catch (Exception ex)
                {
                    errores.AppendLine("Renglón " + i + ": " + ex.Message);
                }
                Avisar(socket, entity.Nombre, "Renglón " + i + " de " + (lineas.Count - 1), i * 100 / (lineas.Count - 1));
            }
            ErrorLog = errores.ToString();
            Registros = cargados.ToString();
        }

        /// <summary>CSV text of a table: the given columns (or all), values quoted when they hold the delimiter, quotes or breaks.</summary>
        private static string Csv(DataTable dt, ArrayList columnas, string delimitador)
        {
            var nombres = columnas != null && columnas.Count > 0 ? columnas.Cast<object>().Select(Convert.ToString).ToList()
                                                                 : dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            Func<object, string> campo = v =>
            {
                var texto = v == null || v == DBNull.Value ? "" : Convert.ToString(v is DateTime ? ((DateTime)v).ToString("s") : v, CultureInfo.InvariantCulture);
                return texto.IndexOfAny((delimitador + "\"\r\n").ToCharArray()) >= 0 ? "\"" + texto.Replace("\"", "\"\"") + "\"" : texto;
            };
            var csv = new StringBuilder();
            csv.AppendLine(string.Join(delimitador, nombres.Select(campo)));
            foreach (DataRow r in dt.Rows)
                csv.AppendLine(string.Join(delimitador, nombres.Select(n => campo(r[n]))));
            return csv.ToString();
        }

        /// <summary>The lines of comma-separated text, each split into its fields (quoted fields may hold commas, quotes and breaks).</summary>
        private static List<string[]> LeerCsv(string texto)
        {
            var lineas = new List<string[]>();
            var campos = new List<string>();
            var campo = new StringBuilder();
            bool comillas = false;
            for (int i = 0; i < texto.Length; i++)
            {
                char c = texto[i];
                if (comillas)
                {
                    if (c == '"' && i + 1 < texto.Length && texto[i + 1] == '"') { campo.Append('"'); i++; }
                    else if (c == '"') comillas = false;
                    else campo.Append(c);
                }
                else if (c == '"') comillas = true;
                else if (c == ',') { campos.Add(campo.ToString()); campo.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < texto.Length && texto[i + 1] == '\n') i++;
                    campos.Add(campo.ToString()); campo.Clear();
                    if (campos.Count > 1 || campos[0] != "") lineas.Add(campos.ToArray());
                    campos.Clear();
                }
                else campo.Append(c);
            }
            campos.Add(campo.ToString());
            if (campos.Count > 1 || campos[0] != "") lineas.Add(campos.ToArray());
            return lineas;
        }
    }
}
