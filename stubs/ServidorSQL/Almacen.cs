// Stand-in for SQL Server (see README): a client connection's databases, kept by SQLite through Mono.Data.Sqlite, one
// file per database name in the folder it is given (<name>.db). A database that does not exist yet is created from
// the schema script: its first part for a company database, its second for <name>_XML. The connection's database is
// SQLite's main one; <name>_XML, and any other that a three-part name reaches, is attached under its own name.
// INFORMATION_SCHEMA and sys are in-memory databases filled from SQLite's own catalogue before a statement reads them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace ServidorSQL
{
    public class Almacen : IDisposable
    {
        /// <summary>The folder of the database files.</summary>
        public static string Carpeta;

        /// <summary>The schema script's parts, split at its "go" lines.</summary>
        public static string[] Esquema;

        private static readonly object Candado = new object();
        private readonly SqliteConnection _cnx;
        private readonly HashSet<string> _adjuntas = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        static Almacen()
        {
            SqliteFunction.RegisterFunction(typeof(Fecha112));
            SqliteFunction.RegisterFunction(typeof(ObjectId));
            SqliteFunction.RegisterFunction(typeof(ObjectProperty));
            SqliteFunction.RegisterFunction(typeof(AssemblyProperty));
        }

        public Almacen(string baseDatos)
        {
            BaseDatos = baseDatos;
            Asegurar(baseDatos);
            _cnx = new SqliteConnection(Cadena(baseDatos));
            _cnx.Open();
            Ejecutar("pragma foreign_keys = on");
            Ejecutar("attach ':memory:' as information_schema");
            Ejecutar("create table information_schema.tables (TABLE_CATALOG sql_nvarchar(128), TABLE_SCHEMA sql_nvarchar(128), TABLE_NAME sql_nvarchar(128), TABLE_TYPE sql_varchar(10))");
            Ejecutar("create table information_schema.columns (TABLE_CATALOG sql_nvarchar(128), TABLE_SCHEMA sql_nvarchar(128), TABLE_NAME sql_nvarchar(128), " +
                     "COLUMN_NAME sql_nvarchar(128), ORDINAL_POSITION sql_int, COLUMN_DEFAULT sql_nvarchar(4000), IS_NULLABLE sql_varchar(3), DATA_TYPE sql_nvarchar(128), " +
                     "CHARACTER_MAXIMUM_LENGTH sql_int, NUMERIC_PRECISION sql_tinyint, NUMERIC_SCALE sql_int)");
            Ejecutar("create table information_schema.key_column_usage (CONSTRAINT_CATALOG sql_nvarchar(128), CONSTRAINT_SCHEMA sql_nvarchar(128), CONSTRAINT_NAME sql_nvarchar(128), " +
                     "TABLE_CATALOG sql_nvarchar(128), TABLE_SCHEMA sql_nvarchar(128), TABLE_NAME sql_nvarchar(128), COLUMN_NAME sql_nvarchar(128), ORDINAL_POSITION sql_int)");
            Ejecutar("attach ':memory:' as sys");
            Ejecutar("create table sys.tables (object_id sql_int, name sql_nvarchar(128))");
            Ejecutar("create table sys.columns (object_id sql_int, column_id sql_int, name sql_nvarchar(128))");
            Ejecutar("create table sys.foreign_keys (object_id sql_int, name sql_nvarchar(128), parent_object_id sql_int, referenced_object_id sql_int)");
            Ejecutar("create table sys.foreign_key_columns (constraint_object_id sql_int, parent_object_id sql_int, parent_column_id sql_int, referenced_object_id sql_int, referenced_column_id sql_int)");
            // SqlClient's GetSchema("DataTypes") (NHibernate reads the reserved words through it) lists the CLR types
            // of the database's assemblies and its table types: it has neither.
            Ejecutar("create table sys.assemblies (assembly_id sql_int, name sql_nvarchar(128))");
            Ejecutar("create table sys.assembly_types (assembly_id sql_int, assembly_class sql_nvarchar(128), is_nullable sql_bit, is_fixed_length sql_bit, max_length sql_smallint)");
            Ejecutar("create table sys.types (name sql_nvarchar(128), is_nullable sql_bit, max_length sql_smallint, is_table_type sql_bit)");
            Adjuntar(baseDatos + "_XML");
        }

        public string BaseDatos { get; private set; }
        public bool EnTransaccion { get; private set; }

        private static string Ruta(string baseDatos) { return Path.Combine(Carpeta, baseDatos + ".db"); }

        /// <summary>
        /// The file's connection string. Mono.Data.Sqlite sets the journal mode at every open (rollback journal unless told):
        /// WAL lets a connection read while another one writes.
        /// </summary>
        private static string Cadena(string baseDatos) { return "Data Source=" + Ruta(baseDatos) + ";Journal Mode=WAL"; }

        /// <summary>Creates the database's file from its part of the schema script when it does not exist yet.</summary>
        public static void Asegurar(string baseDatos)
        {
            if (baseDatos.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || baseDatos.Trim().Length == 0)
                throw new ArgumentException("'" + baseDatos + "' is not a valid database name.");
            lock (Candado)
            {
                if (File.Exists(Ruta(baseDatos))) return;
                var script = baseDatos.EndsWith("_XML", StringComparison.OrdinalIgnoreCase) ? string.Join("\n", Esquema.Skip(1)) : Esquema[0];
                try
                {
                    using (var cnx = new SqliteConnection(Cadena(baseDatos)))
                    {
                        cnx.Open();
                        var tokens = TSql.Tokens(script);
                        for (int i = 0; i < tokens.Count; i++)
                        {
                            if (tokens[i].Es(";")) continue;
                            int fin = TSql.FinSentencia(tokens, i);
                            bool catalogo;
                            var sql = TSql.ASqlite(tokens.GetRange(i, fin - i), baseDatos, b => { }, t => null, out catalogo);
                            using (var comando = new SqliteCommand(sql, cnx)) comando.ExecuteNonQuery();
                            i = fin - 1;
                        }
                    }
                }
                catch
                {
                    SqliteConnection.ClearAllPools();
                    File.Delete(Ruta(baseDatos));
                    throw;
                }
                Console.WriteLine("Base de datos creada: " + Ruta(baseDatos));
            }
        }

        /// <summary>Attaches another database under its name (outside a transaction, as SQLite requires).</summary>
        public void Adjuntar(string baseDatos)
        {
            if (string.Equals(baseDatos, BaseDatos, StringComparison.OrdinalIgnoreCase) || _adjuntas.Contains(baseDatos)) return;
            if (EnTransaccion) throw new InvalidOperationException("Database '" + baseDatos + "' is first reached inside a transaction; the stand-in attaches it outside one.");
            Asegurar(baseDatos);
            using (var comando = new SqliteCommand("attach @ruta as \"" + baseDatos.Replace("\"", "\"\"") + "\"", _cnx))
            {
                comando.Parameters.Add(new SqliteParameter("@ruta", Ruta(baseDatos)));
                comando.ExecuteNonQuery();
            }
            _adjuntas.Add(baseDatos);
        }

        public void Empezar() { Ejecutar("begin"); EnTransaccion = true; }

        public void Confirmar()
        {
            if (EnTransaccion) Ejecutar("commit");
            EnTransaccion = false;
        }

        public void Deshacer()
        {
            if (EnTransaccion) Ejecutar("rollback");
            EnTransaccion = false;
        }

        private void Ejecutar(string sql)
        {
            using (var comando = new SqliteCommand(sql, _cnx)) comando.ExecuteNonQuery();
        }

        private List<object[]> Filas(string sql, params object[] valores)
        {
            using (var comando = new SqliteCommand(sql, _cnx))
            {
                for (int i = 0; i < valores.Length; i++) comando.Parameters.Add(new SqliteParameter("@p" + i, valores[i]));
                using (var lector = comando.ExecuteReader())
                {
                    var filas = new List<object[]>();
                    while (lector.Read())
                    {
                        var fila = new object[lector.FieldCount];
                        lector.GetValues(fila);
                        filas.Add(fila);
                    }
                    return filas;
                }
            }
        }

        /// <summary>
        /// Runs one statement in SQLite's dialect with the batch's variables: a result when it returns columns, else the
        /// rows it changed. Each column is typed as its table declares it, or from its values when it is an expression.
        /// </summary>
        public Resultado Consultar(string sql, IDictionary<string, object> variables, out long filas)
        {
            using (var comando = new SqliteCommand(sql, _cnx))
            {
                foreach (var v in variables) comando.Parameters.Add(new SqliteParameter(v.Key, TipoSql.ParaSqlite(v.Value)));
                using (var lector = comando.ExecuteReader())
                {
                    filas = 0;
                    if (lector.FieldCount == 0)
                    {
                        lector.Close();
                        filas = lector.RecordsAffected;
                        return null;
                    }
                    var resultado = new Resultado();
                    while (lector.Read())
                    {
                        var fila = new object[lector.FieldCount];
                        lector.GetValues(fila);
                        resultado.Filas.Add(fila);
                    }
                    DataTable esquema = null;
                    for (int i = 0; i < lector.FieldCount; i++)
                    {
                        var declarado = lector.GetDataTypeName(i) ?? "";
                        TipoSql tipo;
                        if (declarado.StartsWith("sql_")) tipo = TipoSql.DeDeclarado(declarado.Substring(4));
                        else if (declarado == "INTEGER")
                        {
                            esquema = esquema ?? lector.GetSchemaTable();
                            var origen = esquema.Rows[i];
                            tipo = TipoSql.DeDeclarado(TipoIdentidad(Convert.ToString(origen["BaseCatalogName"]), Convert.ToString(origen["BaseTableName"]), Convert.ToString(origen["BaseColumnName"])));
                        }
                        else tipo = TipoSql.DeValores(resultado.Filas.Select(f => f[i]));
                        var nombre = lector.GetName(i); // an expression's text when it has no alias; SQL Server's names take 128 characters
                        resultado.Columnas.Add(new Columna { Nombre = nombre.Length > 128 ? nombre.Substring(0, 128) : nombre, Tipo = tipo });
                    }
                    filas = resultado.Filas.Count;
                    return resultado;
                }
            }
        }

        /// <summary>The T-SQL type of an identity column, which its CREATE TABLE keeps in a comment ("INTEGER /*bigint*/").</summary>
        private string TipoIdentidad(string baseDatos, string tabla, string columna)
        {
            var sql = Creacion(string.IsNullOrEmpty(baseDatos) ? "main" : baseDatos, tabla) ?? "";
            var m = Regex.Match(sql, "\"?" + Regex.Escape(columna) + "\"?\\s+INTEGER\\s*/\\*(\\w+)\\*/", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : "bigint";
        }

        /// <summary>The CREATE TABLE text a database keeps of a table, or null when it has none of that name.</summary>
        private string Creacion(string baseDatos, string tabla)
        {
            return Filas("select sql from \"" + baseDatos.Replace("\"", "\"\"") + "\".sqlite_master where type = 'table' and name = @p0 collate nocase", tabla)
                .Select(f => Convert.ToString(f[0])).FirstOrDefault();
        }

        /// <summary>IDENT_CURRENT: the last identity value of the table (its seed, 1, before any insert), or null when it has none.</summary>
        public object Identidad(string tabla)
        {
            var sql = Creacion("main", tabla);
            if (sql == null || sql.IndexOf("autoincrement", StringComparison.OrdinalIgnoreCase) < 0) return null;
            return Filas("select seq from sqlite_sequence where name = @p0 collate nocase", tabla).Select(f => f[0]).FirstOrDefault() ?? 1L;
        }

        /// <summary>
        /// Fills INFORMATION_SCHEMA (TABLES, COLUMNS, KEY_COLUMN_USAGE) and sys (tables, columns, foreign_keys,
        /// foreign_key_columns) with the connection's database as SQLite describes it. A table's primary key is named
        /// PK_&lt;table&gt; and a foreign key FK_&lt;table&gt;_&lt;column&gt;, which OBJECTPROPERTY(..., 'IsPrimaryKey') reads.
        /// </summary>
        public void Catalogo()
        {
            foreach (var tabla in new[] { "information_schema.tables", "information_schema.columns", "information_schema.key_column_usage", "sys.tables", "sys.columns", "sys.foreign_keys", "sys.foreign_key_columns" })
                Ejecutar("delete from " + tabla);
            var tablas = Filas("select name from sqlite_master where type = 'table' and name not like 'sqlite%' order by name").Select(f => (string)f[0]).ToList();
            Func<string, int> objeto = nombre => tablas.FindIndex(x => x.Equals(nombre, StringComparison.OrdinalIgnoreCase)) + 1;
            int llaves = tablas.Count;
            foreach (var tabla in tablas)
            {
                Filas("insert into information_schema.tables values (@p0, 'dbo', @p1, 'BASE TABLE')", BaseDatos, tabla);
                Filas("insert into sys.tables values (@p0, @p1)", objeto(tabla), tabla);
                var columnas = Filas("pragma table_info(\"" + tabla.Replace("\"", "\"\"") + "\")");
                foreach (var c in columnas)
                {
                    var nombre = (string)c[1];
                    var declarado = (string)c[2];
                    var tipo = declarado.StartsWith("sql_") ? declarado.Substring(4) : TipoIdentidad(null, tabla, nombre);
                    var partes = tipo.Split('(');
                    var argumentos = partes.Length > 1 ? partes[1].TrimEnd(')').Split(',').Select(a => (object)long.Parse(a, CultureInfo.InvariantCulture)).ToArray() : new object[0];
                    var tipoSql = TipoSql.DeDeclarado(tipo);
                    object largo = null, precision = null, escala = null;
                    if (tipoSql.Tipo == TipoSql.Clase.Texto && argumentos.Length > 0) largo = argumentos[0];
                    else if (tipoSql.Tipo == TipoSql.Clase.Decimal) { precision = (long)tipoSql.Precision; escala = (long)tipoSql.Escala; }
                    else if (tipoSql.Tipo == TipoSql.Clase.Entero) { precision = new long[] { 0, 3, 5, 0, 10, 0, 0, 0, 19 }[tipoSql.Largo]; escala = 0L; }
                    Filas("insert into information_schema.columns values (@p0, 'dbo', @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                        BaseDatos, tabla, nombre, (long)c[0] + 1, c[4], (long)c[3] == 0 && (long)c[5] == 0 ? "YES" : "NO", partes[0], largo, precision, escala);
                    Filas("insert into sys.columns values (@p0, @p1, @p2)", objeto(tabla), (long)c[0] + 1, nombre);
                    if ((long)c[5] > 0)
                        Filas("insert into information_schema.key_column_usage values (@p0, 'dbo', @p1, @p0, 'dbo', @p2, @p3, @p4)", BaseDatos, "PK_" + tabla, tabla, nombre, c[5]);
                }
                // pragma foreign_key_list: id, seq, table, from, to.
                foreach (var fk in Filas("pragma foreign_key_list(\"" + tabla.Replace("\"", "\"\"") + "\")"))
                {
                    var nombre = "FK_" + tabla + "_" + fk[3];
                    var referida = (string)fk[2];
                    var columnaReferida = Convert.ToString(fk[4]);
                    int posicion = columnas.FindIndex(c => ((string)c[1]).Equals((string)fk[3], StringComparison.OrdinalIgnoreCase)) + 1;
                    int posicionReferida = Filas("pragma table_info(\"" + referida.Replace("\"", "\"\"") + "\")").FindIndex(c => ((string)c[1]).Equals(columnaReferida, StringComparison.OrdinalIgnoreCase)) + 1;
                    Filas("insert into information_schema.key_column_usage values (@p0, 'dbo', @p1, @p0, 'dbo', @p2, @p3, @p4)", BaseDatos, nombre, tabla, fk[3], (long)fk[1] + 1);
                    Filas("insert into sys.foreign_keys values (@p0, @p1, @p2, @p3)", ++llaves, nombre, objeto(tabla), objeto(referida));
                    Filas("insert into sys.foreign_key_columns values (@p0, @p1, @p2, @p3, @p4)", llaves, objeto(tabla), posicion, objeto(referida), posicionReferida);
                }
            }
        }

        public void Dispose()
        {
            try { Deshacer(); } catch (SqliteException) { }
            _cnx.Dispose();
        }

        /// <summary>CONVERT(varchar, x, 112): a date's yyyyMMdd; a text that is no date stays as it is, as SQL Server leaves a varchar.</summary>
        [SqliteFunction(Name = "tds_fecha112", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Fecha112 : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime fecha;
                return TipoSql.EsFecha(args[0], out fecha) ? fecha.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : args[0];
            }
        }

        /// <summary>OBJECT_ID: the stand-in's objects are known by their names.</summary>
        [SqliteFunction(Name = "object_id", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class ObjectId : SqliteFunction
        {
            public override object Invoke(object[] args) { return args[0]; }
        }

        /// <summary>OBJECTPROPERTY(id, 'IsPrimaryKey'): 1 for a primary key constraint (named PK_&lt;table&gt; by Catalogo), else 0.</summary>
        [SqliteFunction(Name = "objectproperty", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class ObjectProperty : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (!string.Equals(Convert.ToString(args[1]), "IsPrimaryKey", StringComparison.OrdinalIgnoreCase))
                    throw new NotSupportedException("The stand-in's OBJECTPROPERTY answers IsPrimaryKey only.");
                return Convert.ToString(args[0]).StartsWith("PK_", StringComparison.Ordinal) ? 1L : 0L;
            }
        }

        /// <summary>ASSEMBLYPROPERTY: the stand-in holds no assemblies.</summary>
        [SqliteFunction(Name = "assemblyproperty", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class AssemblyProperty : SqliteFunction
        {
            public override object Invoke(object[] args) { return null; }
        }
    }
}
