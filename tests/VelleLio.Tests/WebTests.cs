using System.IO;
using System.Web;
using SuperADMINISTRADOR.Web.Controllers;
using VelleLio.Base.View;
using Xunit;

namespace VelleLio.Tests
{
    public class WebTests
    {
        [Fact]
        public void ActualizarVariablesSesion_GuardaLaConexionYRecuperarSesionLaRestituye()
        {
            Assert.Null(Apoyo.EnDominioWeb<SesionGuardadaYRecuperada>());
        }

        public class SesionGuardadaYRecuperada : PruebaAislada
        {
            protected override void Probar()
            {
                Directory.CreateDirectory(System.AppDomain.CurrentDomain.BaseDirectory + "SesionesActivas");
                var contexto = Apoyo.ContextoConSesion("sesion-prueba");

                var resultado = new HomeController().ActualizarVariablesSesion("usr", "pwd", "127.0.0.1", "Empresa1", "PC-7", "3", "4");

                Assert.Equal("{success:true}", ((JsonDataResult)resultado).Json);
                var sm = new SessionManager();
                Assert.Equal("Data Source=127.0.0.1;Initial Catalog=Empresa1;User ID=usr;Password=pwd", sm.cadenaConexion);
                Assert.Equal("Empresa1", sm.currentDataBase);
                var archivo = File.ReadAllText(System.AppDomain.CurrentDomain.BaseDirectory + "SesionesActivas/sesion-prueba.smgr");
                Assert.Contains("\"idSucursal\":\"4\"", archivo);

                // After an application restart the session is empty: the first read restores it from the file.
                contexto.Session.Clear();
                Assert.Equal("3", sm.idEmpresa);
                Assert.Equal("PC-7", sm.APPCOMPUTERID);
                Assert.Equal("Empresa1", (string)HttpContext.Current.Session["currentDataBase"]);
            }
        }
    }
}
