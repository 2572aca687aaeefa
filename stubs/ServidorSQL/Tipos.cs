// Stand-in for SQL Server (see README): the column types it answers with, taken from the type the schema declares,
// and the conversions between SQLite's stored values, the TDS encoding and the parameters' values.
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ServidorSQL
{
    public class TipoSql
    {
        public enum Clase { Entero, Bit, Decimal, Flotante, Fecha, Texto }

        public Clase Tipo;
        public byte Largo;
        public byte Precision;
        public byte Escala;

        public static readonly TipoSql Int = new TipoSql { Tipo = Clase.Entero, Largo = 4 };
        public static readonly TipoSql BigInt = new TipoSql { Tipo = Clase.Entero, Largo = 8 };
        public static readonly TipoSql Texto = new TipoSql { Tipo = Clase.Texto };

        private static readonly string[] FormatosFecha =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyyMMdd HH:mm:ss", "yyyyMMdd"
        };

        /// <summary>
        /// The type of a column from the T-SQL type the schema declares (the name the store keeps it under, without its
        /// "sql_" prefix): the integer, bit, decimal, float and date types, and text for the rest.
        /// </summary>
        public static TipoSql DeDeclarado(string declarado)
        {
            var nombre = declarado.Split('(')[0].Trim().ToLowerInvariant();
            var argumentos = declarado.Contains("(") ? declarado.Split('(')[1].TrimEnd(')').Split(',') : new string[0];
            switch (nombre)
            {
                case "tinyint": return new TipoSql { Tipo = Clase.Entero, Largo = 1 };
                case "smallint": return new TipoSql { Tipo = Clase.Entero, Largo = 2 };
                case "int": return Int;
                case "bigint": return BigInt;
                case "bit": return new TipoSql { Tipo = Clase.Bit, Largo = 1 };
                case "decimal":
                case "numeric":
                    return new TipoSql
                    {
                        Tipo = Clase.Decimal, Largo = 17, Precision = argumentos.Length > 0 ? byte.Parse(argumentos[0]) : (byte)18,
                        Escala = argumentos.Length > 1 ? byte.Parse(argumentos[1]) : (byte)0
                    };
                case "money": return new TipoSql { Tipo = Clase.Decimal, Largo = 17, Precision = 19, Escala = 4 };
                case "float":
                case "real": return new TipoSql { Tipo = Clase.Flotante, Largo = 8 };
                case "datetime":
                case "smalldatetime":
                case "date": return new TipoSql { Tipo = Clase.Fecha, Largo = 8 };
                default: return Texto;
            }
        }

        /// <summary>
        /// The type of an expression's column (no declared type), from its values: integers as int (bigint past its range),
        /// real numbers as decimal(38,6), as SQL Server sums and multiplies the decimal columns, anything else as text.
        /// </summary>
        public static TipoSql DeValores(System.Collections.Generic.IEnumerable<object> valores)
        {
            var presentes = valores.Where(v => v != null && v != DBNull.Value).ToList();
            if (presentes.Count > 0 && presentes.All(v => v is long))
                return presentes.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? Int : BigInt;
            if (presentes.Count > 0 && presentes.All(v => v is long || v is double))
                return new TipoSql { Tipo = Clase.Decimal, Largo = 17, Precision = 38, Escala = 6 };
            return Texto;
        }

        public void EscribirInfo(BinaryWriter w)
        {
            switch (Tipo)
            {
                case Clase.Entero: w.Write((byte)0x26); w.Write(Largo); break;
                case Clase.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case Clase.Decimal: w.Write((byte)0x6A); w.Write((byte)17); w.Write(Precision); w.Write(Escala); break;
                case Clase.Flotante: w.Write((byte)0x6D); w.Write((byte)8); break;
                case Clase.Fecha: w.Write((byte)0x6F); w.Write((byte)8); break;
                default: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Respuesta.Intercalacion); break;
            }
        }

        /// <summary>A stored value in this type's encoding; a value it cannot take fails as SQL Server's conversion does.</summary>
        public void EscribirValor(BinaryWriter w, object valor)
        {
            bool nulo = valor == null || valor == DBNull.Value;
            if (Tipo == Clase.Texto)
            {
                if (nulo) { w.Write(ulong.MaxValue); return; }
                var bytes = Encoding.Unicode.GetBytes(ComoTexto(valor));
                w.Write((ulong)bytes.Length);
                if (bytes.Length > 0) { w.Write(bytes.Length); w.Write(bytes); }
                w.Write(0);
                return;
            }
            if (nulo) { w.Write((byte)0); return; }
            switch (Tipo)
            {
                case Clase.Entero:
                    long entero = Convert.ToInt64(valor is string ? decimal.Parse((string)valor, CultureInfo.InvariantCulture) : valor, CultureInfo.InvariantCulture);
                    w.Write(Largo);
                    if (Largo == 1) w.Write((byte)entero);
                    else if (Largo == 2) w.Write((short)entero);
                    else if (Largo == 4) w.Write(checked((int)entero));
                    else w.Write(entero);
                    break;
                case Clase.Bit:
                    w.Write((byte)1);
                    w.Write((byte)(ComoBooleano(valor) ? 1 : 0));
                    break;
                case Clase.Decimal:
                    var numero = SqlDecimal.ConvertToPrecScale(new SqlDecimal(Convert.ToDecimal(valor, CultureInfo.InvariantCulture)), Precision, Escala);
                    w.Write((byte)17);
                    w.Write((byte)(numero.IsPositive ? 1 : 0));
                    foreach (var parte in numero.Data) w.Write(parte);
                    break;
                case Clase.Flotante:
                    w.Write((byte)8);
                    w.Write(Convert.ToDouble(valor, CultureInfo.InvariantCulture));
                    break;
                case Clase.Fecha:
                    var fecha = ComoFecha(valor);
                    int dias = (fecha.Date - new DateTime(1900, 1, 1)).Days;
                    long tercios = (long)Math.Round(fecha.TimeOfDay.Ticks * 300m / TimeSpan.TicksPerSecond);
                    if (tercios >= 300L * 86400) { dias++; tercios = 0; }
                    w.Write((byte)8);
                    w.Write(dias);
                    w.Write((uint)tercios);
                    break;
            }
        }

        private static string ComoTexto(object valor)
        {
            return valor is double ? ((double)valor).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(valor, CultureInfo.InvariantCulture);
        }

        private static bool ComoBooleano(object valor)
        {
            var texto = valor as string;
            if (texto == null) return Convert.ToDouble(valor, CultureInfo.InvariantCulture) != 0;
            if (texto == "1" || texto.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
            if (texto == "0" || texto.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
            throw new FormatException("Conversion failed when converting the varchar value '" + texto + "' to data type bit.");
        }

        /// <summary>A stored date: the text the store writes, or a date given as yyyyMMdd (text or number).</summary>
        public static DateTime ComoFecha(object valor)
        {
            return DateTime.ParseExact(Convert.ToString(valor, CultureInfo.InvariantCulture).Trim(), FormatosFecha, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        public static bool EsFecha(object valor, out DateTime fecha)
        {
            fecha = default(DateTime);
            return valor != null && valor != DBNull.Value && !(valor is double) &&
                   DateTime.TryParseExact(Convert.ToString(valor, CultureInfo.InvariantCulture).Trim(), FormatosFecha, CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha);
        }

        /// <summary>How the store keeps a date: text that sorts as the dates do.</summary>
        public static string TextoFecha(DateTime fecha) { return fecha.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }

        /// <summary>A parameter's value (or a variable's) as SQLite stores it: text, integer, real or null.</summary>
        public static object ParaSqlite(object valor)
        {
            if (valor == null) return DBNull.Value;
            if (valor is bool) return (bool)valor ? 1L : 0L;
            if (valor is DateTime) return TextoFecha((DateTime)valor);
            if (valor is decimal) return (double)(decimal)valor;
            if (valor is int || valor is short || valor is byte) return Convert.ToInt64(valor);
            return valor;
        }

        /// <summary>Reads an RPC parameter's TYPE_INFO and value (the types SqlClient sends for the program's values).</summary>
        public static object LeerParametro(Lector l)
        {
            byte tipo = l.Byte();
            switch (tipo)
            {
                case 0x26: // INTN
                {
                    l.Byte();
                    int largo = l.Byte();
                    if (largo == 0) return null;
                    var b = l.Bytes(largo);
                    return largo == 1 ? b[0] : largo == 2 ? BitConverter.ToInt16(b, 0) : largo == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                }
                case 0x68: // BITN
                {
                    l.Byte();
                    return l.Byte() == 0 ? null : (object)(l.Byte() != 0);
                }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                {
                    l.Byte();
                    byte precision = l.Byte(), escala = l.Byte();
                    int largo = l.Byte();
                    if (largo == 0) return null;
                    bool positivo = l.Byte() == 1;
                    var magnitud = new int[4];
                    var b = l.Bytes(largo - 1);
                    Buffer.BlockCopy(b, 0, magnitud, 0, b.Length);
                    return new SqlDecimal(precision, escala, positivo, magnitud).Value;
                }
                case 0x6D: // FLTN
                {
                    l.Byte();
                    int largo = l.Byte();
                    if (largo == 0) return null;
                    var b = l.Bytes(largo);
                    return largo == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                }
                case 0x6F: // DATETIMN
                {
                    l.Byte();
                    int largo = l.Byte();
                    if (largo == 0) return null;
                    if (largo == 4) return new DateTime(1900, 1, 1).AddDays(l.U16()).AddMinutes(l.U16());
                    int dias = l.I32();
                    uint tercios = l.U32();
                    return new DateTime(1900, 1, 1).AddDays(dias).AddTicks((long)Math.Round(tercios * (decimal)TimeSpan.TicksPerSecond / 300m));
                }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // VARCHAR
                case 0xAF: // CHAR
                {
                    ushort maximo = l.U16();
                    l.Bytes(5);
                    byte[] b;
                    if (maximo == 0xFFFF) b = l.Plp();
                    else
                    {
                        ushort largo = l.U16();
                        b = largo == 0xFFFF ? null : l.Bytes(largo);
                    }
                    return b == null ? null : (tipo == 0xE7 || tipo == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(1252)).GetString(b);
                }
                case 0x63: // NTEXT
                case 0x23: // TEXT
                {
                    l.I32();
                    l.Bytes(5);
                    int largo = l.I32();
                    return largo < 0 ? null : (tipo == 0x63 ? Encoding.Unicode : Encoding.GetEncoding(1252)).GetString(l.Bytes(largo));
                }
                default:
                    throw new NotSupportedException("The stand-in does not take parameters of TDS type 0x" + tipo.ToString("X2") + ".");
            }
        }
    }
}
