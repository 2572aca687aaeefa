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
            Almacen.Carpeta = Path.GetFullPath(args.Length > 1 ? args[1] : "datos");
            Almacen.Esquema = args.Length > 2 ? Regex.Split(File.ReadAllText(args[2]), @"^\s*go\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase) : new[] { "" };
            Directory.CreateDirectory(Almacen.Carpeta);
            for (int i = 3; i < args.Length; i++)
            {
                Almacen.Asegurar(args[i]);
                Almacen.Asegurar(args[i] + "_XML");
            }
            var escucha = new TcpListener(IPAddress.Loopback, puerto);
            escucha.Start();
            Console.WriteLine("Servidor SQL en 127.0.0.1:" + puerto + ", datos en " + Almacen.Carpeta);
            while (true)
            {
                var cliente = escucha.AcceptTcpClient();
                new Thread(new Sesion(cliente).Atender) { IsBackground = true }.Start();
            }
        }
    }
}
