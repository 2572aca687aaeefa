using System;
using System.Runtime.Serialization;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Servicios;
using VelleLio.SuperCALCULADORA.Services;
using Xunit;

namespace VelleLio.Tests
{
    [DataContract]
    public class RegistroCliente
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Nombre { get; set; }
        [DataMember] public DateTime Alta { get; set; }
    }

    // The Silverlight client's logic that runs without a screen (Mono has no WPF at run time): 007's JSON and
    // helpers, 008's RFC check and 009's calculator. 010's menu items hold a WPF Popup, so they can't load here.
    public class SilverlightTests
    {
        [Fact]
        public void JsonManager_LlevaElRegistroYPasaLasFechasDelServidorAMilisegundos()
        {
            var registro = new RegistroCliente { Id = 7, Nombre = "Cliente & Hijos", Alta = new DateTime(2020, 5, 1, 0, 0, 0, DateTimeKind.Utc) };
            var leido = (RegistroCliente)JsonManager.ConvertJsonToObject(typeof(RegistroCliente), JsonManager.ConvertObjectToJSON(registro));
            Assert.Equal(7, leido.Id);
            Assert.Equal("Cliente & Hijos", leido.Nombre);
            Assert.Equal(registro.Alta, leido.Alta.ToUniversalTime());

            // The server's form dd¬mm¬yyyy¬hh¬mm¬ss becomes the milliseconds since 1970-01-01.
            Assert.Equal("{\"Alta\":\"\\/Date(86400000)\\/\",\"Baja\":\"\\/Date(0)\\/\"}",
                JsonManager.FixDates("{\"Alta\":\"\\/Date(02¬01¬1970¬00¬00¬00)\\/\",\"Baja\":\"\\/Date(01¬01¬1970¬00¬00¬00)\\/\"}"));
            Assert.Equal("{\"Alta\":\"\\/Date(1588291200000)\\/\"}", JsonManager.FixDates("{\"Alta\":\"\\/Date(01¬05¬2020¬00¬00¬00)\\/\"}"));
        }

        [Fact]
        public void JsonManager_DejaElTextoComoVieneSiUnaFechaNoTraeElFormato()
        {
            const string mezclado = "{\"Alta\":\"\\/Date(02¬01¬1970¬00¬00¬00)\\/\",\"Baja\":\"\\/Date(1577836800000000)\\/\"}";
            Assert.Equal(mezclado, JsonManager.FixDates(mezclado));
            Assert.Equal("{\"Id\":1}", JsonManager.FixDates("{\"Id\":1}"));
            Assert.Throws<ArgumentOutOfRangeException>(() => JsonManager.FixDates("Date(1¬2)"));
        }

        [Fact]
        public void Tools_FechasYMeses()
        {
            Assert.Equal(new DateTime(2024, 3, 5), Tools.ObtenerFecha("05/03/2024"));
            Assert.Equal(new DateTime(2024, 3, 5), Tools.ConvertirFechaSinHora(new DateTime(2024, 3, 5, 17, 45, 10)));
            Assert.Equal("MARZO", Tools.ObtenerMesNombre(3));
            Assert.Equal("Diciembre", Tools.ObtenerMesNombre(12, false));
            Assert.Equal("", Tools.ObtenerMesNombre(13));
            Assert.Equal(29, Tools.DiasXMes(2024, 2));
            Assert.True(Tools.EsBisiesto(2000));
            Assert.False(Tools.EsBisiesto(1900));
            Assert.Throws<IndexOutOfRangeException>(() => Tools.ObtenerFecha("05-03-2024"));
        }

        [Fact]
        public void Tools_TextosParaElServidor()
        {
            Assert.Equal("a|b", Tools.ConvertirArregloAString(new[] { "a", null, "b" }));
            Assert.Equal(" ( Clave = 1 or Clave between 3 and 5 ) ", Tools.ObtenerFiltro("Clave", "1,3-5"));
            Assert.Equal("", Tools.ObtenerFiltro("Clave", ""));
            Assert.Equal("Compañia _amp_ Peña", Tools.ReemplazarCaracteres("Compañia & Peña"));
            Assert.Equal("_A_rbol _e_", Tools.ReemplazarCaracteres("Árbol é"));
            Assert.True(Tools.EsPersonaFisica("GOMA800101AB1"));
            Assert.False(Tools.EsPersonaFisica("ABC010101AB1"));
            Assert.False(Tools.EsPersonaFisica("AB"));
        }

        [Fact]
        public void ValidarRFC_AceptaDoceOTreceCaracteres()
        {
            var validar = new ValidarRFC();
            Assert.True(validar.Validar("ABC010101AB1"));
            Assert.True(validar.Validar("GOMA800101AB1"));
            Assert.False(validar.Validar("ABC010101A"));
            Assert.False(validar.Validar(""));
            Assert.Throws<NullReferenceException>(() => validar.Validar(null));
        }

        [Fact]
        public void Calculadora_Operaciones()
        {
            Assert.Equal(5.5, Operaciones.Resultado(2, 3.5, "+"));
            Assert.Equal(-1.5, Operaciones.Resultado(2, 3.5, "-"));
            Assert.Equal(7, Operaciones.Resultado(2, 3.5, "*"));
            Assert.Equal(0.25, Operaciones.Resultado(1, 4, "/"));
            Assert.Equal(0.5, Operaciones.Resultado(2, 0, "¹⁄x"));
            Assert.Equal(8, Operaciones.Resultado(2, 3, "xⁿ"));
            Assert.Equal(3, Operaciones.Resultado(9, 0, "√"));
            Assert.Equal(30, Operaciones.Porcentaje(200, 15));
            Assert.Equal("-12.", Operaciones.CambiarSigno("12."));
            Assert.Equal("3", Operaciones.CambiarSigno("-3"));
        }

        [Fact]
        public void Calculadora_CasosSinResultado()
        {
            Assert.Equal(0, Operaciones.Resultado(5, 0, "/"));
            Assert.Equal(-987654321.0, Operaciones.Resultado(0, 0, "¹⁄x"));
            Assert.True(double.IsNaN(Operaciones.Resultado(-4, 0, "√")));
            Assert.Equal(0, Operaciones.Resultado(5, 2, "%"));
            Assert.Equal("0.", Operaciones.CambiarSigno("0."));
            Assert.Equal("Error.", Operaciones.CambiarSigno(""));
            Assert.Equal("Error.", Operaciones.CambiarSigno("abc"));
        }
    }
}
