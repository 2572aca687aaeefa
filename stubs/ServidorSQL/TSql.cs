// Stand-in for SQL Server (see README): splits T-SQL into tokens and rewrites a statement into SQLite's dialect, for
// the T-SQL the program's own statements use (names with brackets, dbo. and other databases, TOP, ISNULL, CONVERT
// with style 112, SCOPE_IDENTITY, IDENT_CURRENT, DELETE without FROM, INSERT without INTO, 'yyyyMMdd hh:mm:ss'
// dates, CREATE TABLE with identity columns).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ServidorSQL
{
    public enum Clase { Palabra, Nombre, Cadena, Numero, Variable, Simbolo }

    public class Token
    {
        public Clase Clase;
        public string Texto;

        public Token(Clase clase, string texto) { Clase = clase; Texto = texto; }

        public bool Es(string palabra) { return (Clase == Clase.Palabra || Clase == Clase.Simbolo) && string.Equals(Texto, palabra, StringComparison.OrdinalIgnoreCase); }

        /// <summary>A name of a table, column or database: a word or a quoted name.</summary>
        public bool EsNombre { get { return Clase == Clase.Palabra || Clase == Clase.Nombre; } }

        public override string ToString()
        {
            switch (Clase)
            {
                case Clase.Nombre: return "\"" + Texto.Replace("\"", "\"\"") + "\"";
                case Clase.Cadena: return "'" + Texto.Replace("'", "''") + "'";
                default: return Texto;
            }
        }
    }

    public static class TSql
    {
        /// <summary>The words that begin a statement of a batch that has no semicolons.</summary>
        private static readonly HashSet<string> Inicios = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "select", "insert", "update", "delete", "declare", "set", "if", "else", "begin", "end", "create", "drop", "alter", "while", "return", "print", "exec", "execute", "truncate"
        };

        private static readonly Regex FechaHora = new Regex(@"^(\d{4})(\d{2})(\d{2}) (\d{2}:\d{2}:\d{2})$");

        public static List<Token> Tokens(string sql)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int fin = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = fin < 0 ? sql.Length : fin + 2;
                    continue;
                }
                if ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'' || c == '[' || c == '"')
                {
                    char cierre = c == '[' ? ']' : c;
                    var texto = new StringBuilder();
                    for (i++; i < sql.Length; i++)
                    {
                        if (sql[i] == cierre)
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == cierre) { texto.Append(cierre); i++; }
                            else break;
                        }
                        else texto.Append(sql[i]);
                    }
                    if (i >= sql.Length) throw new FormatException("Unclosed quotation mark after the character string '" + texto + "'.");
                    i++;
                    tokens.Add(new Token(c == '\'' ? Clase.Cadena : Clase.Nombre, texto.ToString()));
                    continue;
                }
                int desde = i;
                if (char.IsDigit(c) || c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1]))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    tokens.Add(new Token(Clase.Numero, sql.Substring(desde, i - desde)));
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
                {
                    for (i++; i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$' || sql[i] == '@'); i++) { }
                    tokens.Add(new Token(c == '@' ? Clase.Variable : Clase.Palabra, sql.Substring(desde, i - desde)));
                    continue;
                }
                var doble = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                if (doble == "<=" || doble == ">=" || doble == "<>" || doble == "!=" || doble == "||") { tokens.Add(new Token(Clase.Simbolo, doble)); i += 2; continue; }
                tokens.Add(new Token(Clase.Simbolo, c.ToString()));
                i++;
            }
            return tokens;
        }

        public static string Texto(IEnumerable<Token> tokens)
        {
            var sql = new StringBuilder();
            Token anterior = null;
            foreach (var t in tokens)
            {
                if (anterior != null && !anterior.Es(".") && !t.Es(".") && !t.Es(",") && !t.Es(")") && !anterior.Es("(")) sql.Append(' ');
                sql.Append(t);
                anterior = t;
            }
            return sql.ToString();
        }

        /// <summary>The index of the token that closes the parenthesis opened at abre.</summary>
        public static int Cierre(List<Token> tokens, int abre)
        {
            int nivel = 0;
            for (int i = abre; i < tokens.Count; i++)
            {
                if (tokens[i].Es("(")) nivel++;
                else if (tokens[i].Es(")") && --nivel == 0) return i;
            }
            throw new FormatException("Incorrect syntax: a parenthesis is not closed.");
        }

        /// <summary>
        /// Where the statement that starts at desde ends (the index of the token after it): at a semicolon, or at the word
        /// that begins another statement outside parentheses and CASE, as SQL Server reads a batch without semicolons.
        /// With condicion, desde is the start of an IF's condition, which ends where the statement it guards begins.
        /// </summary>
        public static int FinSentencia(List<Token> tokens, int desde, bool condicion = false)
        {
            var primera = condicion ? "" : tokens[desde].Texto.ToLowerInvariant();
            int nivel = 0, casos = 0;
            bool set = false, consulta = false;
            for (int i = condicion ? desde : desde + 1; i < tokens.Count; i++)
            {
                var t = tokens[i];
                if (t.Es("(")) { nivel++; continue; }
                if (t.Es(")")) { nivel--; continue; }
                if (nivel > 0) continue;
                if (t.Es(";")) return i;
                if (t.Clase != Clase.Palabra) continue;
                if (t.Es("case")) { casos++; continue; }
                if (t.Es("end") && casos > 0) { casos--; continue; }
                if (t.Es("else") && casos > 0) continue;
                if (!Inicios.Contains(t.Texto)) continue;
                if (t.Es("select") && i > 0 && (tokens[i - 1].Es("union") || tokens[i - 1].Es("all") || tokens[i - 1].Es("except") || tokens[i - 1].Es("intersect"))) continue;
                if (t.Es("select") && primera == "insert" && !consulta) { consulta = true; continue; }
                if (t.Es("set") && primera == "update" && !set) { set = true; continue; }
                return i;
            }
            return tokens.Count;
        }

        /// <summary>
        /// Rewrites one statement into SQLite's dialect. baseActual is the connection's database (its own name is
        /// dropped from three-part names); otra is told each other database a three-part name reaches; identidad
        /// gives IDENT_CURRENT's value for a table.
        /// </summary>
        public static string ASqlite(List<Token> origen, string baseActual, Action<string> otra, Func<string, object> identidad, out bool catalogo)
        {
            var t = new List<Token>(origen);
            catalogo = false;
            for (int i = 0; i < t.Count; i++)
            {
                // db.schema.object, db..object and dbo.object.
                if (t[i].EsNombre && i + 2 < t.Count && t[i + 1].Es("."))
                {
                    bool vacio = t[i + 2].Es(".");
                    if ((vacio || i + 4 < t.Count && t[i + 2].EsNombre && t[i + 3].Es(".")) && t[vacio ? i + 3 : i + 4].EsNombre)
                    {
                        var baseDatos = t[i].Texto;
                        t.RemoveRange(i, vacio ? 3 : 4);
                        if (string.Equals(baseDatos, baseActual, StringComparison.OrdinalIgnoreCase)) continue;
                        otra(baseDatos);
                        t.Insert(i, new Token(Clase.Nombre, baseDatos));
                        t.Insert(i + 1, new Token(Clase.Simbolo, "."));
                        i++;
                        continue;
                    }
                    if (t[i].Texto.Equals("dbo", StringComparison.OrdinalIgnoreCase) && t[i + 2].EsNombre) { t.RemoveRange(i, 2); i--; continue; }
                    if (t[i].Texto.Equals("information_schema", StringComparison.OrdinalIgnoreCase) || t[i].Texto.Equals("sys", StringComparison.OrdinalIgnoreCase)) catalogo = true;
                }
                if (t[i].Clase == Clase.Cadena)
                {
                    var m = FechaHora.Match(t[i].Texto);
                    if (m.Success) t[i] = new Token(Clase.Cadena, m.Groups[1].Value + "-" + m.Groups[2].Value + "-" + m.Groups[3].Value + " " + m.Groups[4].Value + ".000");
                    continue;
                }
                if (t[i].Clase == Clase.Variable && t[i].Texto.Equals("@@identity", StringComparison.OrdinalIgnoreCase))
                {
                    t[i] = new Token(Clase.Palabra, "last_insert_rowid()");
                    continue;
                }
                if (t[i].Clase != Clase.Palabra) continue;
                bool funcion = i + 1 < t.Count && t[i + 1].Es("(");
                if (funcion && t[i].Es("isnull")) t[i] = new Token(Clase.Palabra, "ifnull");
                else if (funcion && t[i].Es("len")) t[i] = new Token(Clase.Palabra, "length");
                else if (funcion && t[i].Es("scope_identity")) t[i] = new Token(Clase.Palabra, "last_insert_rowid");
                else if (funcion && t[i].Es("ident_current"))
                {
                    int cierre = Cierre(t, i + 1);
                    var tabla = Texto(t.GetRange(i + 2, cierre - i - 2)).Trim('\'');
                    var nombre = Tokens(tabla).Last(x => x.EsNombre).Texto;
                    var valor = identidad(nombre);
                    t.RemoveRange(i, cierre - i + 1);
                    t.Insert(i, valor == null ? new Token(Clase.Palabra, "null") : new Token(Clase.Numero, Convert.ToString(valor, CultureInfo.InvariantCulture)));
                }
                else if (funcion && t[i].Es("convert")) Convertir(t, i);
                else if (t[i].Es("select") && i + 1 < t.Count)
                {
                    int j = i + 1;
                    if (t[j].Es("distinct")) j++;
                    if (j < t.Count && t[j].Es("top")) Top(t, i, j);
                }
                else if (t[i].Es("delete") && i + 1 < t.Count && !t[i + 1].Es("from")) t.Insert(i + 1, new Token(Clase.Palabra, "from"));
                else if (t[i].Es("insert") && i + 1 < t.Count && !t[i + 1].Es("into")) t.Insert(i + 1, new Token(Clase.Palabra, "into"));
            }
            if (t.Count > 2 && t[0].Es("create") && t[1].Es("table")) CrearTabla(t);
            return Texto(t);
        }

        /// <summary>TOP n (or TOP (n)) becomes LIMIT n at the end of its SELECT: before the parenthesis that closes it, or at the end.</summary>
        private static void Top(List<Token> t, int select, int top)
        {
            int largo = t[top + 1].Es("(") ? Cierre(t, top + 1) - top + 1 : 2;
            var limite = t.GetRange(top + 1, largo - 1);
            t.RemoveRange(top, largo);
            int nivel = 0, fin = t.Count;
            for (int i = select; i < t.Count; i++)
            {
                if (t[i].Es("(")) nivel++;
                else if (t[i].Es(")") && --nivel < 0) { fin = i; break; }
                else if (t[i].Es(";") && nivel == 0) { fin = i; break; }
            }
            t.Insert(fin, new Token(Clase.Palabra, "limit"));
            t.InsertRange(fin + 1, limite);
        }

        /// <summary>CONVERT(type, value, 112) gives the date's yyyyMMdd text (tds_fecha112); any other CONVERT is a CAST.</summary>
        private static void Convertir(List<Token> t, int i)
        {
            int cierre = Cierre(t, i + 1);
            var argumentos = Argumentos(t, i + 1, cierre);
            var tipo = argumentos[0];
            var valor = argumentos[1];
            var nuevo = new List<Token>();
            if (argumentos.Count > 2 && Texto(argumentos[2]) == "112")
            {
                nuevo.Add(new Token(Clase.Palabra, "tds_fecha112"));
                nuevo.Add(new Token(Clase.Simbolo, "("));
                nuevo.AddRange(valor);
                nuevo.Add(new Token(Clase.Simbolo, ")"));
            }
            else
            {
                nuevo.Add(new Token(Clase.Palabra, "cast"));
                nuevo.Add(new Token(Clase.Simbolo, "("));
                nuevo.AddRange(valor);
                nuevo.Add(new Token(Clase.Palabra, "as"));
                nuevo.Add(new Token(Clase.Palabra, Texto(tipo).Replace(" ", "")));
                nuevo.Add(new Token(Clase.Simbolo, ")"));
            }
            t.RemoveRange(i, cierre - i + 1);
            t.InsertRange(i, nuevo);
        }

        /// <summary>The arguments between the parentheses at abre and cierre, split at their top-level commas.</summary>
        public static List<List<Token>> Argumentos(List<Token> t, int abre, int cierre)
        {
            var argumentos = new List<List<Token>> { new List<Token>() };
            int nivel = 0;
            for (int i = abre + 1; i < cierre; i++)
            {
                if (t[i].Es("(")) nivel++;
                else if (t[i].Es(")")) nivel--;
                if (nivel == 0 && t[i].Es(",")) argumentos.Add(new List<Token>());
                else argumentos[argumentos.Count - 1].Add(t[i]);
            }
            return argumentos;
        }

        /// <summary>
        /// CREATE TABLE: an identity column becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT; every other column keeps
        /// its T-SQL type under the name sql_&lt;type&gt; (varchar(max) as (-1)), so that the store answers it as declared and
        /// SQLite's own affinity still applies; text columns compare without case, as SQL Server's default collation does.
        /// </summary>
        private static void CrearTabla(List<Token> t)
        {
            int abre = t.FindIndex(x => x.Es("("));
            int cierre = Cierre(t, abre);
            var columnas = Argumentos(t, abre, cierre);
            var nuevas = new List<Token>();
            foreach (var columna in columnas)
            {
                if (nuevas.Count > 0) nuevas.Add(new Token(Clase.Simbolo, ","));
                if (columna[0].Es("constraint") || columna[0].Es("primary") || columna[0].Es("foreign") || columna[0].Es("unique") || columna[0].Es("check"))
                {
                    nuevas.AddRange(columna);
                    continue;
                }
                var tipo = columna[1].Texto.ToLowerInvariant();
                int resto = 2;
                if (columna.Count > 2 && columna[2].Es("("))
                {
                    resto = Cierre(columna, 2) + 1;
                    tipo += "(" + Texto(columna.GetRange(3, resto - 4)).Replace(" ", "").Replace("max", "-1") + ")";
                }
                var restantes = columna.Skip(resto).ToList();
                int identidad = restantes.FindIndex(x => x.Es("identity"));
                nuevas.Add(columna[0]);
                if (identidad >= 0)
                {
                    restantes.RemoveRange(identidad, restantes.Count > identidad + 1 && restantes[identidad + 1].Es("(") ? Cierre(restantes, identidad + 1) - identidad + 1 : 1);
                    int llave = restantes.FindIndex(x => x.Es("key"));
                    if (llave < 0) restantes.AddRange(new[] { new Token(Clase.Palabra, "primary"), new Token(Clase.Palabra, "key") });
                    restantes.Insert(llave < 0 ? restantes.Count : llave + 1, new Token(Clase.Palabra, "autoincrement"));
                    nuevas.Add(new Token(Clase.Palabra, "INTEGER"));
                    nuevas.Add(new Token(Clase.Palabra, "/*" + tipo + "*/"));
                }
                else nuevas.Add(new Token(Clase.Palabra, "sql_" + tipo));
                nuevas.AddRange(restantes);
                if (identidad < 0 && Regex.IsMatch(tipo, "^n?(var)?char|^n?text") && !restantes.Any(x => x.Es("collate")))
                    nuevas.AddRange(new[] { new Token(Clase.Palabra, "collate"), new Token(Clase.Palabra, "nocase") });
            }
            t.RemoveRange(abre + 1, cierre - abre - 1);
            t.InsertRange(abre + 1, nuevas);
        }
    }
}
