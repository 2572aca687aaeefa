// Stand-in for the stamping providers' web services, which can't be had here: one HTTP server on 127.0.0.1 that
// answers the SOAP 1.1 operations the program's clients send, dispatched by the operation element of the body, and
// the form pages it is given, by their path.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ServidorPAC
{
    public class Servidor : IDisposable
    {
        public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly HttpListener _escucha = new HttpListener();
        private readonly Dictionary<XName, Func<XElement, XElement>> _operaciones = new Dictionary<XName, Func<XElement, XElement>>();
        private readonly Dictionary<string, Func<NameValueCollection, string>> _paginas = new Dictionary<string, Func<NameValueCollection, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _cuentas = new Dictionary<string, string>();
        private readonly HashSet<string> _rfcs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private int _peticiones;

        public Servidor(int puerto)
        {
            Puerto = puerto;
            Timbrador = new Timbrador();
            _escucha.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
            new ProveedorFD(this).Registrar();
            new ProveedorSF(this).Registrar();
            new ProveedorQuasaRo(this).Registrar();
            Validacion = new ServicioValidacion(this);
            Validacion.Registrar();
        }

        public int Puerto { get; private set; }
        public Timbrador Timbrador { get; private set; }
        public ServicioValidacion Validacion { get; private set; }
        public int TimbresContratados { get; set; } = 1000;

        /// <summary>How many SOAP requests it has answered.</summary>
        public int Peticiones { get { return _peticiones; } }

        public void AgregarCuenta(string usuario, string password) { _cuentas[usuario] = password; }

        /// <summary>An issuer the QuasaRo services stamp for (they take no credentials, only the RFC).</summary>
        public void AgregarRfc(string rfc) { _rfcs.Add(rfc); }

        public bool RfcRegistrado(string rfc) { return rfc != null && _rfcs.Contains(rfc); }

        public bool CuentaValida(string usuario, string password)
        {
            string valor;
            return usuario != null && _cuentas.TryGetValue(usuario, out valor) && valor == password;
        }

        public void Operacion(XName nombre, Func<XElement, XElement> operacion) { _operaciones[nombre] = operacion; }

        /// <summary>A page that answers the form posted to its path with HTML.</summary>
        public void Pagina(string ruta, Func<NameValueCollection, string> pagina) { _paginas[ruta] = pagina; }

        public void Iniciar()
        {
            _escucha.Start();
            var hilo = new Thread(() =>
            {
                while (_escucha.IsListening)
                {
                    HttpListenerContext contexto;
                    try { contexto = _escucha.GetContext(); }
                    catch (Exception) { break; }
                    ThreadPool.QueueUserWorkItem(_ => Atender(contexto));
                }
            }) { IsBackground = true };
            hilo.Start();
        }

        public void Dispose()
        {
            if (_escucha.IsListening) _escucha.Stop();
            _escucha.Close();
        }

        private void Atender(HttpListenerContext contexto)
        {
            Func<NameValueCollection, string> pagina;
            if (_paginas.TryGetValue(contexto.Request.Url.AbsolutePath, out pagina))
            {
                var forma = new NameValueCollection();
                using (var lector = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                    foreach (var campo in lector.ReadToEnd().Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var partes = campo.Split(new[] { '=' }, 2);
                        forma[Uri.UnescapeDataString(partes[0])] = partes.Length > 1 ? Uri.UnescapeDataString(partes[1].Replace('+', ' ')) : "";
                    }
                Escribir(contexto, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(pagina(forma)));
                return;
            }
            XElement respuesta;
            int estado = 200;
            try
            {
                var sobre = XDocument.Load(contexto.Request.InputStream);
                var operacion = sobre.Root.Element(Soap + "Body").Elements().First();
                Interlocked.Increment(ref _peticiones);
                Func<XElement, XElement> atender;
                if (!_operaciones.TryGetValue(operacion.Name, out atender))
                    throw new InvalidOperationException("Operación desconocida: " + operacion.Name);
                respuesta = atender(operacion);
            }
            catch (Exception ex)
            {
                estado = 500;
                respuesta = new XElement(Soap + "Fault", new XElement("faultcode", "soapenv:Server"), new XElement("faultstring", ex.Message));
            }
            var bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap.NamespaceName), new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName),
                    new XElement(Soap + "Body", respuesta)).ToString(SaveOptions.DisableFormatting));
            Escribir(contexto, estado, "text/xml; charset=utf-8", bytes);
        }

        private static void Escribir(HttpListenerContext contexto, int estado, string tipo, byte[] bytes)
        {
            contexto.Response.StatusCode = estado;
            contexto.Response.ContentType = tipo;
            contexto.Response.ContentLength64 = bytes.Length;
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        /// <summary>The answer of an operation: its "...Response" element holding a "return" element with the fields.</summary>
        public static XElement Respuesta(XName operacion, params object[] campos)
        {
            return new XElement(operacion.Namespace + (operacion.LocalName + "Response"), new XElement(operacion.Namespace + "return", campos));
        }

        /// <summary>The text of a child element found by its local name, or null.</summary>
        public static string Valor(XElement padre, string nombre)
        {
            var hijo = padre.Elements().FirstOrDefault(e => e.Name.LocalName == nombre);
            return hijo == null || (bool?)hijo.Attribute(Xsi + "nil") == true ? null : hijo.Value;
        }

        public static XElement Hijo(XElement padre, string nombre)
        {
            return padre.Elements().FirstOrDefault(e => e.Name.LocalName == nombre);
        }

        /// <summary>Elements whose value is null are left out.</summary>
        public static IEnumerable<XElement> Campos(XNamespace ns, params object[] nombresYValores)
        {
            for (int i = 0; i < nombresYValores.Length; i += 2)
            {
                var valor = nombresYValores[i + 1];
                if (valor != null) yield return new XElement(ns + (string)nombresYValores[i], valor);
            }
        }
    }
}
