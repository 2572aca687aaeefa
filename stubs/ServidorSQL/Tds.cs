// Stand-in for SQL Server (see README): the TDS 7.4 messages it reads and the tokens it answers with, as far as the
// managed SqlClient of Mono sends and reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ServidorSQL
{
    /// <summary>Reads and writes whole TDS messages (one or more packets of an 8-byte header) on a stream.</summary>
    public class Canal
    {
        public const byte Lote = 0x01, Rpc = 0x03, Respuesta = 0x04, Atencion = 0x06, Transaccion = 0x0E, Login7 = 0x10, PreLogin = 0x12;

        private readonly Stream _flujo;

        public Canal(Stream flujo) { _flujo = flujo; }

        /// <summary>The packet size the client asked for in its login (4096 before it).</summary>
        public int TamanoPaquete { get; set; } = 4096;

        /// <summary>The next message, or null when the client has closed; reiniciar tells the client reset the connection (pool).</summary>
        public byte[] Leer(out byte tipo, out bool reiniciar)
        {
            tipo = 0;
            reiniciar = false;
            var mensaje = new MemoryStream();
            var encabezado = new byte[8];
            for (bool primero = true; ; primero = false)
            {
                if (!LeerExacto(encabezado, 8)) return null;
                int largo = (encabezado[2] << 8) | encabezado[3];
                if (primero)
                {
                    tipo = encabezado[0];
                    reiniciar = (encabezado[1] & 0x08) != 0;
                }
                var datos = new byte[largo - 8];
                if (!LeerExacto(datos, datos.Length)) return null;
                mensaje.Write(datos, 0, datos.Length);
                if ((encabezado[1] & 0x01) != 0) return mensaje.ToArray();
            }
        }

        private bool LeerExacto(byte[] destino, int cuantos)
        {
            for (int leidos = 0; leidos < cuantos;)
            {
                int n = _flujo.Read(destino, leidos, cuantos - leidos);
                if (n <= 0) return false;
                leidos += n;
            }
            return true;
        }

        /// <summary>Sends a reply (packet type 4), cut into packets of the size agreed.</summary>
        public void Escribir(byte[] datos)
        {
            int porPaquete = TamanoPaquete - 8;
            byte id = 1;
            for (int desde = 0; ; desde += porPaquete, id++)
            {
                int cuantos = Math.Min(porPaquete, datos.Length - desde);
                bool ultimo = desde + cuantos >= datos.Length;
                var paquete = new byte[cuantos + 8];
                paquete[0] = Respuesta;
                paquete[1] = (byte)(ultimo ? 0x01 : 0x00);
                paquete[2] = (byte)((cuantos + 8) >> 8);
                paquete[3] = (byte)(cuantos + 8);
                paquete[6] = id;
                Buffer.BlockCopy(datos, desde, paquete, 8, cuantos);
                _flujo.Write(paquete, 0, paquete.Length);
                if (ultimo) break;
            }
            _flujo.Flush();
        }
    }

    /// <summary>Reads the little-endian fields of a client message.</summary>
    public class Lector
    {
        private readonly byte[] _datos;

        public Lector(byte[] datos, int posicion = 0) { _datos = datos; Posicion = posicion; }

        public int Posicion { get; set; }
        public bool Fin { get { return Posicion >= _datos.Length; } }

        public byte Byte() { return _datos[Posicion++]; }
        public ushort U16() { var v = BitConverter.ToUInt16(_datos, Posicion); Posicion += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(_datos, Posicion); Posicion += 4; return v; }
        public uint U32() { var v = BitConverter.ToUInt32(_datos, Posicion); Posicion += 4; return v; }
        public ulong U64() { var v = BitConverter.ToUInt64(_datos, Posicion); Posicion += 8; return v; }
        public byte[] Bytes(int n) { var v = new byte[n]; Buffer.BlockCopy(_datos, Posicion, v, 0, n); Posicion += n; return v; }
        public string Unicode(int caracteres) { var v = Encoding.Unicode.GetString(_datos, Posicion, caracteres * 2); Posicion += caracteres * 2; return v; }

        /// <summary>Skips ALL_HEADERS (its total length comes first), which begins SQL batches, RPCs and transaction requests.</summary>
        public void SaltarEncabezados() { Posicion += BitConverter.ToInt32(_datos, Posicion); }

        /// <summary>A partially length-prefixed value (PLP): the chunks up to the empty one, or null.</summary>
        public byte[] Plp()
        {
            if (U64() == ulong.MaxValue) return null;
            var valor = new MemoryStream();
            for (uint trozo = U32(); trozo != 0; trozo = U32()) valor.Write(Bytes((int)trozo), 0, (int)trozo);
            return valor.ToArray();
        }
    }

    /// <summary>The tokens of a reply, written in order.</summary>
    public class Respuesta
    {
        public const ushort Mas = 0x01, ConError = 0x02, Cuenta = 0x10, Atendida = 0x20;
        public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;

        /// <summary>Latin1_General_CI_AS, the collation the server announces and gives its text columns.</summary>
        public static readonly byte[] Intercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream _datos = new MemoryStream();
        private readonly BinaryWriter _w;

        public Respuesta() { _w = new BinaryWriter(_datos, Encoding.Unicode); }

        public byte[] Bytes { get { _w.Flush(); return _datos.ToArray(); } }

        /// <summary>A payload written as it is (the prelogin's answer has no tokens).</summary>
        public void Crudo(byte[] datos) { _w.Write(datos); }

        /// <summary>A token whose body is prefixed by its length (ENVCHANGE, LOGINACK, ERROR).</summary>
        private void ConLargo(byte token, Action<BinaryWriter> cuerpo)
        {
            var parte = new MemoryStream();
            using (var w = new BinaryWriter(parte)) { cuerpo(w); w.Flush(); _w.Write(token); _w.Write((ushort)parte.Length); _w.Write(parte.ToArray()); }
        }

        private static void BVarchar(BinaryWriter w, string texto) { w.Write((byte)texto.Length); w.Write(Encoding.Unicode.GetBytes(texto)); }
        private static void BVarbyte(BinaryWriter w, byte[] datos) { w.Write((byte)datos.Length); w.Write(datos); }

        public void CambioEntorno(byte tipo, string nuevo, string anterior)
        {
            ConLargo(0xE3, w => { w.Write(tipo); BVarchar(w, nuevo); BVarchar(w, anterior); });
        }

        /// <summary>ENVCHANGE of a binary value: the collation (7) and the transaction begun (8), committed (9) or rolled back (10).</summary>
        public void CambioEntorno(byte tipo, byte[] nuevo, byte[] anterior)
        {
            ConLargo(0xE3, w => { w.Write(tipo); BVarbyte(w, nuevo); BVarbyte(w, anterior); });
        }

        public void LoginAck(string programa)
        {
            ConLargo(0xAD, w =>
            {
                w.Write((byte)1);
                w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                BVarchar(w, programa);
                w.Write(new byte[] { 11, 0, 0, 1 });
            });
        }

        public void Error(int numero, string mensaje, string servidor)
        {
            ConLargo(0xAA, w =>
            {
                w.Write(numero);
                w.Write((byte)1);
                w.Write((byte)16);
                w.Write((ushort)mensaje.Length);
                w.Write(Encoding.Unicode.GetBytes(mensaje));
                BVarchar(w, servidor);
                BVarchar(w, "");
                w.Write(1);
            });
        }

        public void Fin(byte token, ushort estado, long filas = 0)
        {
            _w.Write(token);
            _w.Write(estado);
            _w.Write((ushort)0);
            _w.Write(filas);
        }

        public void EstadoRetorno(int valor) { _w.Write((byte)0x79); _w.Write(valor); }

        /// <summary>COLMETADATA and one ROW per row of a result.</summary>
        public void Resultado(Resultado resultado)
        {
            _w.Write((byte)0x81);
            _w.Write((ushort)resultado.Columnas.Count);
            foreach (var columna in resultado.Columnas)
            {
                _w.Write(0u);
                _w.Write((ushort)0x0001);
                columna.Tipo.EscribirInfo(_w);
                BVarchar(_w, columna.Nombre);
            }
            foreach (var fila in resultado.Filas)
            {
                _w.Write((byte)0xD1);
                for (int i = 0; i < fila.Length; i++) resultado.Columnas[i].Tipo.EscribirValor(_w, fila[i]);
            }
        }
    }

    /// <summary>A result set: its columns (name and type) and its rows of values as SQLite stored them.</summary>
    public class Resultado
    {
        public List<Columna> Columnas = new List<Columna>();
        public List<object[]> Filas = new List<object[]>();
    }

    public class Columna
    {
        public string Nombre;
        public TipoSql Tipo;
    }
}
