// Stand-in for the stamping providers' web services: starts the server on 127.0.0.1 and the port it is given.
//   mono ServidorPAC.exe <puerto> [usuario:password ...] [RFC ...]
// An argument with ':' is an account of the PAC_FD/PAC_SF services; one without, an issuer's RFC the QuasaRo services serve.
using System;
using System.Threading;

namespace ServidorPAC
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (var servidor = new Servidor(puerto))
            {
                for (int i = 1; i < args.Length; i++)
                {
                    var partes = args[i].Split(new[] { ':' }, 2);
                    if (partes.Length > 1) servidor.AgregarCuenta(partes[0], partes[1]);
                    else servidor.AgregarRfc(partes[0]);
                }
                servidor.Iniciar();
                Console.WriteLine("Servidor de PAC en http://127.0.0.1:" + puerto + "/");
                new ManualResetEvent(false).WaitOne();
            }
            return 0;
        }
    }
}
