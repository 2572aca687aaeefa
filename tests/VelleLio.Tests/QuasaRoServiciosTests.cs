using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using QuasaRoVB6;
using VelleLio.CFDI.Core;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>PAC_ATEB (012) and the COM facade (014) against the stand-in of QuasaRo's web services.</summary>
    [Collection("PAC")]
    public class QuasaRoServiciosTests
    {
        private readonly ServidorPacFixture _fixture;

        public QuasaRoServiciosTests(ServidorPacFixture fixture) { _fixture = fixture; }

        private static CFDITimbradoCancelar Cancelacion(string uuid)
        {
            return new CFDITimbradoCancelar
            {
                Uuids = new List<string> { uuid }, RfcEmisor = "AAA010101AAA", ContrasenaCSD = "12345678a",
                DerCertCSD = File.ReadAllBytes(Apoyo.Datos("csd/pruebas.cer")), DerKeyCSD = File.ReadAllBytes(Apoyo.Datos("csd/pruebas.key"))
            };
        }

        [Fact]
        public void PacAteb_TimbraCancelaYDaLosTimbresRestantes()
        {
            var antes = _fixture.Servidor.Timbrador.Timbrados.Count;
            var cfdi = QuasaRoTests.Xml(QuasaRoTests.Factura(DateTime.Now.AddMinutes(-1)));
            var resultado = new VelleLio.CFDI.PAC_ATEB.PAC().Timbrar(new CFDITimbrado { Cfdi = cfdi });

            var timbrado = _fixture.Servidor.Timbrador.Buscar(resultado.Uuid);
            Assert.Equal(timbrado.SelloSAT, resultado.SelloSAT);
            Assert.Equal("1.0", resultado.VersionTFD);
            Assert.Contains("tfd:TimbreFiscalDigital", Encoding.UTF8.GetString(resultado.CfdiTimbrado));

            var cancelado = new VelleLio.CFDI.PAC_ATEB.PAC().Cancelar(Cancelacion(resultado.Uuid));
            Assert.Equal(resultado.Uuid, cancelado.Uuid);
            Assert.NotNull(timbrado.FechaCancelacion);

            var timbres = new VelleLio.CFDI.PAC_ATEB.PAC().Disponibles(new CFDITimbradoDisponibles { RfcEmisor = "AAA010101AAA" });
            Assert.Equal(1000 - _fixture.Servidor.Timbrador.Timbrados.Count, timbres.Disponibles);
            Assert.True(_fixture.Servidor.Timbrador.Timbrados.Count > antes);
            Assert.InRange(new VelleLio.CFDI.PAC_ATEB.PAC().ObtenerFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.Null(new VelleLio.CFDI.PAC_ATEB.PAC().ObtenerCFDIsTimbrados(new CFDIParametrosBuscar()));
        }

        [Fact]
        public void PacAteb_DocumentoRechazadoYUuidDesconocidoSonCFDIException()
        {
            var g = QuasaRoTests.Factura(DateTime.Now.AddHours(-80));
            var error = Assert.Throws<CFDIException>(() => new VelleLio.CFDI.PAC_ATEB.PAC().Timbrar(new CFDITimbrado { Cfdi = QuasaRoTests.Xml(g) }));
            Assert.Equal("401 - Fecha y hora de generación fuera de rango.", error.Message);

            error = Assert.Throws<CFDIException>(() => new VelleLio.CFDI.PAC_ATEB.PAC().Cancelar(Cancelacion(Guid.NewGuid().ToString().ToUpper())));
            Assert.Contains("UUID no encontrado.", error.Message);
        }

        /// <summary>The sequence a VB6 program calls on the facade, all values as text.</summary>
        private static Fachada FacturaPorFachada(string rfcEmisor = "AAA010101AAA", DateTime? fecha = null)
        {
            var f = new Fachada();
            f.P01DatosGenerales("B", "7", (fecha ?? DateTime.Now.AddMinutes(-1)).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), "", null,
                "100", "0", null, "1", "MXN", "116", "ingreso", "Efectivo", "Monterrey, Nuevo León", null, null, null, null, null);
            f.P02Emisor(rfcEmisor, "EMPRESA DE PRUEBAS SA DE CV");
            f.P02EmisorRegimenFiscalAgregar("Régimen General de Ley Personas Morales");
            f.P03Receptor("XAXX010101000", "PÚBLICO EN GENERAL");
            f.P04ConceptoAgregar("1", "PIEZA", null, "Artículo", "100", "100");
            f.P05ImpuestosTrasladoIva("16", "16");
            Assert.True(f.P06_DatosGenerales(Apoyo.Datos("csd/pruebas.cer")), f.MensajeError);
            Assert.True(f.P07GenerarCadenaOriginal(), f.MensajeError);
            Assert.True(f.P08GenerarSelloDigital(Apoyo.Datos("csd/pruebas.key"), "12345678a"), f.MensajeError);
            return f;
        }

        [Fact]
        public void Fachada_TimbraGuardaVerificaCancelaYConsulta()
        {
            var f = FacturaPorFachada();
            Assert.True(f.P09TimbrarDocumento(true, true), f.MensajeError);
            Assert.Equal(36, f.TfdUuid.Length);
            Assert.Equal("||1.0|" + f.TfdUuid + "|" + f.TfdFechaTimbrado + "|" + f.TfdSelloCfd + "|" + f.TfdNoCertificadoSat + "||", f.TfdCadenaSat);
            Assert.Equal("?re=AAA010101AAA&rr=XAXX010101000&tt=116.000000&id=" + f.TfdUuid, f.CadenaCbb);

            var carpeta = Apoyo.CarpetaTemporal();
            Assert.True(f.GuardarXmlTimbrado(carpeta + "cfdi.xml"));
            Assert.True(f.GuardarCbb(carpeta + "cbb.svg"));
            Assert.Contains("<svg", File.ReadAllText(carpeta + "cbb.svg"));

            var validador = new FachadaValidador();
            Assert.True(validador.ValidarXml(carpeta + "cfdi.xml"), validador.MensajeError);
            Assert.Contains("EsValido:True", validador.Resultado);
            Assert.Contains("Uuid:" + f.TfdUuid, validador.Resultado);

            var utilerias = new FachadaUtilerias();
            Assert.Equal((1000 - System.Linq.Enumerable.Count(_fixture.Servidor.Timbrador.Timbrados, t => t.RfcEmisor == "AAA010101AAA")).ToString(), utilerias.GetTimbresRestantes("AAA010101AAA"));
            Assert.Equal("Rfc no encontrado", utilerias.GetTimbresRestantes("ZZZ010101ZZZ"));
            Assert.True(utilerias.GetDocumentoXml("AAA010101AAA", "XAXX010101000", f.TfdUuid, carpeta + "copia.xml"), utilerias.MensajeError);
            Assert.Equal(File.ReadAllText(carpeta + "cfdi.xml"), File.ReadAllText(carpeta + "copia.xml"));
            Assert.False(utilerias.GetDocumentoXml("AAA010101AAA", "XAXX010101000", Guid.NewGuid().ToString(), carpeta + "otra.xml"));

            Assert.True(f.P99CancelarDocumento("AAA010101AAA", f.TfdUuid, Apoyo.Datos("csd/pruebas.cer"), Apoyo.Datos("csd/pruebas.key"), "12345678a"), f.MensajeError);
            Assert.Contains("<EstatusUUID>201</EstatusUUID>", f.AcuseCancelacion);
            Assert.False(f.P99CancelarDocumento("AAA010101AAA", Guid.NewGuid().ToString(), Apoyo.Datos("csd/pruebas.cer"), Apoyo.Datos("csd/pruebas.key"), "12345678a"));
            Assert.Contains("UUID no encontrado.", f.MensajeError);
        }

        [Fact]
        public void Fachada_ErrorDelServidorYDocumentoRechazadoDejanElMensaje()
        {
            var ajena = FacturaPorFachada("CCC010101CCC");
            Assert.False(ajena.P09TimbrarDocumento(false, false));
            Assert.Equal("El RFC CCC010101CCC no tiene contratado el servicio de timbrado.", ajena.MensajeError);

            var vieja = FacturaPorFachada(fecha: DateTime.Now.AddHours(-80));
            Assert.False(vieja.P09TimbrarDocumento(false, false));
            Assert.Equal("401 - Fecha y hora de generación fuera de rango.", vieja.MensajeError);
        }
    }
}
