using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace VelleLio.Tests
{
    /// <summary>Test helpers: an HTTP context with an in-process session, and a response that keeps what is written.</summary>
    public static class Apoyo
    {
        public static string Datos(string archivo)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Datos", archivo);
        }

        public static string CarpetaTemporal()
        {
            var ruta = Path.Combine(Path.GetTempPath(), "vellelio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ruta);
            return ruta + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Runs a test that needs HttpContext.Current in an application domain of its own: once System.Web has an
        /// HTTP context, Mono reads all configuration as web configuration, which the other tests must not see.
        /// Returns the failure's text, or null. A test that needs other settings gives the domain its own configuration file.
        /// </summary>
        public static string EnDominioWeb<T>(string archivoConfiguracion = null) where T : PruebaAislada
        {
            var dominio = DominioWeb(archivoConfiguracion);
            try
            {
                return EnDominio<T>(dominio);
            }
            finally
            {
                AppDomain.Unload(dominio);
            }
        }

        public static AppDomain DominioWeb(string archivoConfiguracion = null)
        {
            var configuracion = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/",
                ConfigurationFile = archivoConfiguracion ?? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
            };
            return AppDomain.CreateDomain("web", null, configuracion);
        }

        public static string EnDominio<T>(AppDomain dominio) where T : PruebaAislada
        {
            return ((PruebaAislada)dominio.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName)).Ejecutar();
        }

        /// <summary>A request's context; a session's items given again make the requests of one client.</summary>
        public static HttpContext ContextoConSesion(string idSesion, SessionStateItemCollection elementos = null)
        {
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var contexto = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            var sesion = new HttpSessionStateContainer(idSesion, elementos ?? new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(contexto, sesion);
            HttpContext.Current = contexto;
            return contexto;
        }
    }

    internal static class Inicio
    {
        /// <summary>
        /// Under the test host, the first use of System.Web (System.Web.Services' clients start it) switches Mono's
        /// configuration to a web application's, which does not read these tests' App.config: the web runtime is
        /// started once, before any test, and the client configuration put back.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Iniciar()
        {
            var sistema = typeof(System.Configuration.ConfigurationManager).GetField("configSystem",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var cliente = sistema.GetValue(null);
            var ruta = HttpRuntime.AppDomainAppPath;
            sistema.SetValue(null, cliente);
        }
    }

    public abstract class PruebaAislada : MarshalByRefObject
    {
        public string Ejecutar()
        {
            try { Probar(); return null; }
            catch (Exception ex) { return ex.ToString(); }
        }

        protected abstract void Probar();
    }

    public class RespuestaPrueba : HttpResponseBase
    {
        private readonly NameValueCollection _encabezados = new NameValueCollection();
        public MemoryStream Salida { get; } = new MemoryStream();
        public StringWriter Texto { get; } = new StringWriter();
        public override Stream OutputStream { get { return Salida; } }
        public override string Charset { get; set; }
        public override string ContentType { get; set; }
        public override NameValueCollection Headers { get { return _encabezados; } }
        public override void AddHeader(string name, string value) { _encabezados[name] = value; }
        public override void Write(string s) { Texto.Write(s); }
        public override void End() { }
    }

    public class ContextoPrueba : HttpContextBase
    {
        private readonly RespuestaPrueba _respuesta = new RespuestaPrueba();
        public override HttpResponseBase Response { get { return _respuesta; } }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
