// Stand-in for SQL Server, which can't be had here (see README): serves TDS 7.4 on 127.0.0.1 and hands the work to
// SQLite, one database file per database name.
//   mono ServidorSQL.exe [puerto (1433)] [carpeta de datos] [script del esquema] [base de datos a crear ...]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace ServidorSQL
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 1433;
            Iniciar(puerto, args.Length > 1 ? args[1] : "datos", args.Length > 2 ? args[2] : null);
            for (int i = 3; i < args.Length; i++)
            {
                Almacen.Asegurar(args[i]);
                Almacen.Asegurar(args[i] + "_XML");
            }
            Console.WriteLine("Servidor SQL en 127.0.0.1:" + puerto + ", datos en " + Almacen.Carpeta);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Serves in the background on 127.0.0.1 and the port given, one thread per connection, with the database files
        /// in carpeta and new databases created from the script's parts (split at its "go" lines).
        /// </summary>
        public static TcpListener Iniciar(int puerto, string carpeta, string script)
        {
            Almacen.Carpeta = Path.GetFullPath(carpeta);
            Almacen.Esquema = script == null ? new[] { "" } : Regex.Split(File.ReadAllText(script), @"^\s*go\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Directory.CreateDirectory(Almacen.Carpeta);
            var escucha = new TcpListener(IPAddress.Loopback, puerto);
            escucha.Start();
            new Thread(() =>
            {
                try
                {
                    while (true) new Thread(new Sesion(escucha.AcceptTcpClient()).Atender) { IsBackground = true }.Start();
                }
                catch (SocketException) { } // stopped
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return escucha;
        }
    }
}
