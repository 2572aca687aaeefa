// Stand-in for the stamping providers' web services: starts the server on 127.0.0.1 and the port it is given.
//   mono ServidorPAC.exe <puerto> [usuario:password ...] [RFC ...] [cer=<ruta .cer> ...] [folios=<RFC>,<serie>,<desde>-<hasta>,<noAprobacion>,<anoAprobacion> ...]
// An argument with ':' is an account (PAC_FD/PAC_SF, validation service); "cer=" a CSD and "folios=" an approved folio
// range the SAT knows (validation service and page); any other, an issuer's RFC the QuasaRo services serve.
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
                    if (args[i].StartsWith("cer=")) servidor.Validacion.AgregarCertificado(args[i].Substring(4));
                    else if (args[i].StartsWith("folios="))
                    {
                        var f = args[i].Substring(7).Split(',');
                        var rango = f[2].Split('-');
                        servidor.Validacion.AgregarFolios(f[0], f[1], long.Parse(rango[0]), long.Parse(rango[1]), long.Parse(f[3]), int.Parse(f[4]));
                    }
                    else if (partes.Length > 1) servidor.AgregarCuenta(partes[0], partes[1]);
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
