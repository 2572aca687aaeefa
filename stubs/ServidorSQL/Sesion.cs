// Stand-in for SQL Server (see README): one client connection. It answers the prelogin without encryption, the login
// (opening the database the login names), SQL batches, sp_executesql with its parameters, and the transaction
// manager's begin, commit and rollback; an error reaches the client as an ERROR token, and so as a SqlException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Mono.Data.Sqlite;

namespace ServidorSQL
{
    public class Sesion
    {
        private const string Servidor = "ServidorSQL";
        private readonly TcpClient _cliente;
        private Almacen _almacen;
        private long _transacciones;
        private int _tamanoPedido;

        public Sesion(TcpClient cliente) { _cliente = cliente; }

        public void Atender()
        {
            try
            {
                using (_cliente)
                {
                    var canal = new Canal(_cliente.GetStream());
                    while (true)
                    {
                        byte tipo;
                        bool reiniciar;
                        var mensaje = canal.Leer(out tipo, out reiniciar);
                        if (mensaje == null) break;
                        if (reiniciar && _almacen != null) _almacen.Deshacer();
                        var respuesta = new Respuesta();
                        try
                        {
                            switch (tipo)
                            {
                                case Canal.PreLogin: PreLogin(respuesta); break;
                                case Canal.Login7: Login(new Lector(mensaje), respuesta); break;
                                case Canal.Lote:
                                    var lote = new Lector(mensaje);
                                    lote.SaltarEncabezados();
                                    Ejecutar(lote.Unicode((mensaje.Length - lote.Posicion) / 2), new Dictionary<string, object>(), respuesta, false);
                                    break;
                                case Canal.Rpc: Rpc(new Lector(mensaje), respuesta); break;
                                case Canal.Transaccion: Transaccion(new Lector(mensaje), respuesta); break;
                                case Canal.Atencion: respuesta.Fin(Respuesta.Done, Respuesta.Atendida); break;
                                default: throw new NotSupportedException("The stand-in does not take TDS messages of type 0x" + tipo.ToString("X2") + ".");
                            }
                        }
                        catch (Exception ex)
                        {
                            respuesta = new Respuesta();
                            respuesta.Error(50000, Mensaje(ex), Servidor);
                            respuesta.Fin(Respuesta.Done, Respuesta.ConError);
                        }
                        canal.Escribir(respuesta.Bytes);
                        if (tipo == Canal.Login7 && _almacen != null) canal.TamanoPaquete = _tamanoPedido;
                    }
                }
            }
            catch (IOException) { }
            finally
            {
                if (_almacen != null) _almacen.Dispose();
            }
        }

        private static string Mensaje(Exception ex)
        {
            // SQLite's messages come after a first line "SQLite error" (and repeated): its last line is the message.
            return ex is SqliteException ? ex.Message.Trim().Split('\n').Last().Trim() : ex.Message;
        }

        /// <summary>PRELOGIN: version 11.0, encryption not supported (so the login comes in clear), no instance, no MARS.</summary>
        private static void PreLogin(Respuesta respuesta)
        {
            var opciones = new[] { new byte[] { 11, 0, 0, 1, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            var tokens = new byte[] { 0, 1, 2, 4 };
            var datos = new MemoryStream();
            int desplazamiento = opciones.Length * 5 + 1;
            for (int i = 0; i < opciones.Length; i++)
            {
                datos.Write(new[] { tokens[i], (byte)(desplazamiento >> 8), (byte)desplazamiento, (byte)0, (byte)opciones[i].Length }, 0, 5);
                desplazamiento += opciones[i].Length;
            }
            datos.WriteByte(0xFF);
            foreach (var o in opciones) datos.Write(o, 0, o.Length);
            respuesta.Crudo(datos.ToArray());
        }

        /// <summary>LOGIN7: opens the database it names (created from the schema script when missing); any account is taken.</summary>
        private void Login(Lector l, Respuesta respuesta)
        {
            l.Posicion = 8;
            _tamanoPedido = (int)l.U32();
            l.Posicion = 68;
            int desde = l.U16(), caracteres = l.U16();
            l.Posicion = desde;
            var baseDatos = l.Unicode(caracteres);
            if (baseDatos.Length == 0) throw new InvalidOperationException("The login names no database (Initial Catalog).");
            _almacen = new Almacen(baseDatos);
            respuesta.CambioEntorno(1, baseDatos, "master");
            respuesta.CambioEntorno(7, Respuesta.Intercalacion, new byte[0]);
            respuesta.CambioEntorno(4, _tamanoPedido.ToString(), "4096");
            respuesta.LoginAck(Servidor);
            respuesta.Fin(Respuesta.Done, 0);
        }

        /// <summary>An RPC: sp_executesql (its statement, its parameters' declaration, then their values by name).</summary>
        private void Rpc(Lector l, Respuesta respuesta)
        {
            l.SaltarEncabezados();
            int largo = l.U16();
            var procedimiento = largo == 0xFFFF ? (l.U16() == 10 ? "sp_executesql" : "") : l.Unicode(largo);
            if (!procedimiento.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Could not find stored procedure '" + procedimiento + "'.");
            l.U16();
            string sql = null;
            var parametros = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; !l.Fin; i++)
            {
                var nombre = l.Unicode(l.Byte());
                l.Byte();
                var valor = TipoSql.LeerParametro(l);
                if (i == 0) sql = (string)valor;
                else if (i > 1) parametros[nombre] = valor;
            }
            Ejecutar(sql, parametros, respuesta, true);
        }

        private void Ejecutar(string sql, Dictionary<string, object> parametros, Respuesta respuesta, bool rpc)
        {
            if (_almacen == null) throw new InvalidOperationException("Login first.");
            var lote = new Lote(_almacen, sql, parametros);
            Exception error = null;
            try { lote.Ejecutar(); }
            catch (Exception ex) { error = ex; }
            foreach (var salida in lote.Salidas)
            {
                if (salida.Resultado != null) respuesta.Resultado(salida.Resultado);
                respuesta.Fin(rpc ? Respuesta.DoneInProc : Respuesta.Done, Respuesta.Mas | Respuesta.Cuenta, salida.Filas);
            }
            if (error != null) respuesta.Error(50000, Mensaje(error), Servidor);
            if (rpc) respuesta.EstadoRetorno(error == null ? 0 : -6);
            respuesta.Fin(rpc ? Respuesta.DoneProc : Respuesta.Done, error == null ? (ushort)0 : Respuesta.ConError);
        }

        /// <summary>The transaction manager's request: begin (5), commit (7) or rollback (8), each answered with its ENVCHANGE.</summary>
        private void Transaccion(Lector l, Respuesta respuesta)
        {
            l.SaltarEncabezados();
            int pedido = l.U16();
            var actual = BitConverter.GetBytes(_transacciones);
            switch (pedido)
            {
                case 5:
                    _almacen.Empezar();
                    respuesta.CambioEntorno(8, BitConverter.GetBytes(++_transacciones), new byte[0]);
                    break;
                case 7:
                    _almacen.Confirmar();
                    respuesta.CambioEntorno(9, new byte[0], actual);
                    break;
                case 8:
                    _almacen.Deshacer();
                    respuesta.CambioEntorno(10, new byte[0], actual);
                    break;
                default:
                    throw new NotSupportedException("The stand-in does not take transaction requests of type " + pedido + ".");
            }
            respuesta.Fin(Respuesta.Done, 0);
        }
    }
}
