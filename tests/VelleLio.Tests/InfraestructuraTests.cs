using System;
using System.IO;
using System.Linq;
using SuperADMINISTRADOR.Web.Controllers;
using VelleLio.Infraestructure.Services;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// The services of 006 that need no database, through the web application's controllers and its web.config (the
    /// Spring objects) and data files, each in an application domain of its own rooted where the files are.
    /// </summary>
    public class InfraestructuraTests
    {
        private static string Web { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web.config"); } }

        [Fact]
        public void Ayuda_SeLeeYSeGuardaPorPantalla()
        {
            Assert.Null(Apoyo.EnDominioWeb<AyudaDePantallas>(Web));
        }

        public class AyudaDePantallas : PruebaAislada
        {
            protected override void Probar()
            {
                var config = new ConfigController();
                Assert.StartsWith("<Control><Id>txtRfcReceptor</Id>", config.ObtenerAyudaPantallaSL("busyFacturacion").Json);

                var id = "txt" + Guid.NewGuid().ToString("N");
                config.GuardarAyuda("busyFacturacion", id, "Uno <dos> & tres");
                Assert.Contains("<Control><Id>" + id + "</Id><FechaCambio>" + DateTime.Today.ToString("dd/MM/yyyy") + "</FechaCambio><Ayuda>Uno &lt;dos&gt; &amp; tres</Ayuda></Control>",
                    config.ObtenerAyudaPantallaSL("busyFacturacion").Json);
                config.GuardarAyuda("busyFacturacion", id, "Cambiado");
                Assert.Contains("<Ayuda>Cambiado</Ayuda>", config.ObtenerAyudaPantallaSL("busyFacturacion").Json);

                var pantalla = "busy" + Guid.NewGuid().ToString("N");
                Assert.Equal("", config.ObtenerAyudaPantallaSL(pantalla).Json);
                config.GuardarAyuda(pantalla, "txtNombre", "Nombre");
                Assert.Contains("<Id>txtNombre</Id>", config.ObtenerAyudaPantallaSL(pantalla).Json);
            }
        }

        [Fact]
        public void CodigoPostal_PaisesEstadosYBusquedaPorCodigoPostal()
        {
            Assert.Null(Apoyo.EnDominioWeb<CodigosPostales>(Web));
        }

        public class CodigosPostales : PruebaAislada
        {
            protected override void Probar()
            {
                var cp = new CodigoPostalController();
                Assert.Contains("\"Nombre\":\"México\"", cp.ObtenerPaises().Json);
                var estados = cp.ObtenerEstados(52).Json;
                Assert.Contains("\"ClaveNombre\":\"14 Jalisco\"", estados);
                Assert.Contains("\"ClaveNombre\":\"19 Nuevo León\"", estados);
                Assert.Contains("\"Nombre\":\"Monterrey\"", cp.ObtenerMunicipios(52).Json);
                Assert.Contains("\"Nombre\":\"Monterrey\"", cp.ObtenerCiudades(52).Json);

                Assert.Contains("\"Nombre\":\"Nuevo León\"", cp.ObtenerEstadoPorCP(52, 64000).Json);
                Assert.Contains("\"Nombre\":\"Jalisco\"", cp.ObtenerEstadoPorCP(52, 44100).Json);
                Assert.Contains("\"Nombre\":\"Monterrey\"", cp.ObtenerMunicipioPorCP(52, 64000).Json);
                Assert.Contains("\"Nombre\":\"Monterrey\"", cp.ObtenerCiudadPorCP(52, 64000).Json);

                // An unknown country, and a country whose states file is missing, have no states.
                Assert.Equal("[]", cp.ObtenerEstados(999).Json);
                Assert.Equal("[]", cp.ObtenerEstados(1).Json);
                Assert.DoesNotContain("Monterrey", cp.ObtenerMunicipioPorCP(52, 44100).Json);

                // A code in the third range of another state's municipality is not this state's.
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "MunicipiosDosRangos.config"), "<municipios><registro><estado>19</estado>" +
                    "<municipio>39</municipio><nombre>Monterrey</nombre><rango1>64000</rango1><rango2>64999</rango2><rango3>44000</rango3><rango4>44999</rango4></registro></municipios>");
                var jalisco = new VelleLio.Infraestructure.Core.Estado { Clave = 14, Pais = new VelleLio.Infraestructure.Core.Pais { MunicipiosNombreArchivo = "MunicipiosDosRangos" } };
                Assert.Equal(0, new VelleLio.Infraestructure.Data.MunicipioDAO().ObtenerMunicipioPorCP(44100, jalisco).Id);
            }
        }

        [Fact]
        public void Mensajes_SeEnvianListanYBorran()
        {
            var mensajes = new MensajeController();
            mensajes.EnviarMensaje("Hola", 70, 71, "Ana");
            mensajes.EnviarMensaje("Otro", 70, 72, "Luis");
            mensajes.EnviarMensaje("Para alguien más", 73, 71, "Ana");
            var recibidos = mensajes.LeerMensaje(70).Json;
            Assert.Contains("\"Texto\":\"Hola\"", recibidos);
            Assert.Contains("\"NombreUsuarioEnvia\":\"Luis\"", recibidos);
            Assert.DoesNotContain("alguien", recibidos);

            mensajes.EliminarMensajesUsuario(70);
            Assert.Equal("[]", mensajes.LeerMensaje(70).Json);
            Assert.Contains("Para alguien más", mensajes.LeerMensaje(73).Json);

            // Messages sent at once by several requests each get an id of their own.
            System.Threading.Tasks.Parallel.For(0, 2000, i => new MensajeController().EnviarMensaje("Aviso " + i, 74, 71, "Ana"));
            Assert.Equal(2000, ServiciosMensaje.listaMensajes.Where(m => m.UsuarioRecive == 74).Select(m => m.Id).Distinct().Count());
        }

        [Fact]
        public void Addendas_SeLeenDeSusArchivos()
        {
            Assert.Null(Apoyo.EnDominioWeb<Addendas>(Web));
        }

        public class Addendas : PruebaAislada
        {
            protected override void Probar()
            {
                var addendas = new AddendaController();
                var todas = addendas.ObtenerAddendas().Json;
                Assert.Contains("\"Nombre\":\"PuntoDeVenta\"", todas);
                Assert.Contains("\"Campo\":\"tipoCambio\"", todas);
                Assert.Contains("\"NombrePadre\":\"Moneda\"", addendas.ObtenerAddenda("PuntoDeVenta").Json);
                Assert.Equal("{successServer:false}", addendas.ObtenerAddenda("NoExiste").Json);
            }
        }
    }
}
