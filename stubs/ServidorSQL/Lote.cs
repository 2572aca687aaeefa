// Stand-in for SQL Server (see README): runs a T-SQL batch statement by statement. DECLARE and SET @variable keep the
// batch's variables (and the parameters of sp_executesql), IF ... [ELSE] and BEGIN ... END choose what runs, SET
// options do nothing (SQLite takes explicit values in identity columns without IDENTITY_INSERT), and every other
// statement goes to SQLite once rewritten, with the variables as its parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServidorSQL
{
    public class Lote
    {
        /// <summary>What a statement gave: a result (with its rows counted in Filas) or the rows it changed.</summary>
        public class Salida
        {
            public Resultado Resultado;
            public long Filas;
        }

        private readonly Almacen _almacen;
        private readonly List<Token> _t;
        private readonly Dictionary<string, object> _variables;

        public Lote(Almacen almacen, string sql, IDictionary<string, object> parametros)
        {
            _almacen = almacen;
            _t = TSql.Tokens(sql);
            _variables = new Dictionary<string, object>(parametros, StringComparer.OrdinalIgnoreCase);
        }

        public List<Salida> Salidas { get; } = new List<Salida>();

        public void Ejecutar()
        {
            int i = 0;
            Bloque(ref i, false, true);
        }

        private void Bloque(ref int i, bool hastaEnd, bool ejecutar)
        {
            while (i < _t.Count)
            {
                if (_t[i].Es(";")) { i++; continue; }
                if (hastaEnd && _t[i].Es("end")) { i++; return; }
                Sentencia(ref i, ejecutar);
            }
            if (hastaEnd) throw new FormatException("Incorrect syntax: BEGIN without its END.");
        }

        private void Sentencia(ref int i, bool ejecutar)
        {
            var primera = _t[i];
            if (primera.Es("begin"))
            {
                if (i + 1 < _t.Count && (_t[i + 1].Es("tran") || _t[i + 1].Es("transaction")))
                    throw new NotSupportedException("The stand-in begins transactions through the client's transaction requests only.");
                i++;
                Bloque(ref i, true, ejecutar);
                return;
            }
            if (primera.Es("if"))
            {
                int fin = TSql.FinSentencia(_t, i + 1, true);
                bool cumple = ejecutar && Convert.ToInt64(Escalar(new[] { new Token(Clase.Palabra, "case"), new Token(Clase.Palabra, "when") }
                    .Concat(_t.GetRange(i + 1, fin - i - 1)).Concat(TSql.Tokens("then 1 else 0 end")))) == 1;
                i = fin;
                Sentencia(ref i, ejecutar && cumple);
                if (i < _t.Count && _t[i].Es("else"))
                {
                    i++;
                    Sentencia(ref i, ejecutar && !cumple);
                }
                return;
            }
            int final = TSql.FinSentencia(_t, i);
            var sentencia = _t.GetRange(i, final - i);
            i = final;
            if (!ejecutar) return;
            if (primera.Es("declare")) Declarar(sentencia);
            else if (primera.Es("set"))
            {
                if (sentencia.Count > 2 && sentencia[1].Clase == Clase.Variable && sentencia[2].Es("="))
                    _variables[sentencia[1].Texto] = Escalar(sentencia.Skip(3));
            }
            else Salidas.Add(Correr(sentencia));
        }

        /// <summary>DECLARE @a type [= value], ...: each variable starts null or with its value.</summary>
        private void Declarar(List<Token> sentencia)
        {
            int nivel = 0;
            string variable = null;
            List<Token> valor = null;
            Action guardar = () => { if (variable != null) _variables[variable] = valor == null ? null : Escalar(valor); };
            foreach (var t in sentencia.Skip(1))
            {
                if (t.Es("(")) nivel++;
                if (t.Es(")")) nivel--;
                if (nivel == 0 && t.Es(",")) { guardar(); variable = null; valor = null; }
                else if (variable == null && t.Clase == Clase.Variable) variable = t.Texto;
                else if (nivel == 0 && valor == null && t.Es("=")) valor = new List<Token>();
                else if (valor != null) valor.Add(t);
            }
            guardar();
        }

        private object Escalar(IEnumerable<Token> expresion)
        {
            var resultado = Correr(new[] { new Token(Clase.Palabra, "select") }.Concat(expresion).ToList()).Resultado;
            return resultado.Filas.Count == 0 ? null : resultado.Filas[0][0];
        }

        private Salida Correr(List<Token> sentencia)
        {
            bool catalogo;
            var sql = TSql.ASqlite(sentencia, _almacen.BaseDatos, _almacen.Adjuntar, _almacen.Identidad, out catalogo);
            if (catalogo) _almacen.Catalogo();
            var salida = new Salida();
            salida.Resultado = _almacen.Consultar(sql, _variables, out salida.Filas);
            return salida;
        }
    }
}
