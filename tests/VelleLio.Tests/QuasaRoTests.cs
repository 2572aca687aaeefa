using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using QuasaRo.CFDv32;
using QuasaRo.Fachadas;
using QuasaRo.Utilerias.Validador;
using Xunit;

namespace VelleLio.Tests
{
    public class QuasaRoTests
    {
        public const string Generador = "LANVIDORSOFTWARESADECV";

        /// <summary>An invoice built in the order 014's Fachada calls the generator: data, issuer, receiver, concepts, taxes.</summary>
        public static GeneradorV32 Factura(DateTime fecha, string certificado = "pruebas", Action<GeneradorV32> complementos = null)
        {
            var g = new GeneradorV32();
            g.P01DatosGenerales("A", "101", fecha.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture), "", null, "250", "0", null,
                "1", "MXN", "290", "ingreso", "Transferencia electrónica", "Monterrey,  Nuevo León", null, null, null, null, null);
            g.P02Emisor("aaa010101aaa", "EMPRESA DE PRUEBAS SA DE CV");
            g.P02EmisorDomicilioFiscal("Av. Constitución", "100", null, "Centro", null, null, "Monterrey", "Nuevo León", "México", "6400");
            g.P02EmisorRegimenFiscalAgregar("Régimen General de Ley Personas Morales");
            g.P03Receptor("XAXX010101000", "PÚBLICO EN GENERAL");
            g.P03ReceptorDomicilio(null, null, null, null, null, null, null, null, null, "64000");
            g.P04ConceptoAgregar("2", "PIEZA", "A-1", "Tornillo <de> acero & más", "100", "200");
            g.P04ConceptoAgregar("1", "SERVICIO", null, "Instalación", "50", "50");
            g.P05ImpuestosTrasladoIva("16", "40");
            if (complementos != null) complementos(g);
            Assert.True(g.P06_DatosGenerales(Apoyo.Datos("csd/" + certificado + ".cer")));
            Assert.True(g.P07GenerarCadenaOriginal(), g.MensajeError);
            Assert.True(g.P08GenerarSelloDigital(Apoyo.Datos("csd/" + certificado + ".key"), "12345678a"), g.MensajeError);
            return g;
        }

        public static byte[] Xml(GeneradorV32 g)
        {
            return Encoding.UTF8.GetBytes(g.Cfd.Serialize(Generador, false));
        }

        [Fact]
        public void GeneradorV32_SellaValidaGuardaYLeeUnaFactura()
        {
            var g = Factura(DateTime.Now.AddMinutes(-5));

            Assert.StartsWith("||3.2|A|101|", g.CadenaOriginalCfd);
            Assert.Contains("|AAA010101AAA|EMPRESA DE PRUEBAS SA DE CV|Av. Constitución|100|Centro|Monterrey|Nuevo León|México|06400|Régimen General de Ley Personas Morales|", g.CadenaOriginalCfd);
            Assert.Contains("|2.00|PIEZA|A-1|Tornillo <de> acero & más|100.00|200.00|1.00|SERVICIO|Instalación|50.00|50.00|IVA|16.00|40.00|40.00||", g.CadenaOriginalCfd);
            Assert.Contains("|Monterrey, Nuevo León|", g.CadenaOriginalCfd);
            Assert.Equal("30001000000300023708", g.Cfd.noCertificado);
            Assert.Equal(g.Cfd.sello, g.SelloDigitalCfd);

            var xml = Xml(g);
            Assert.True(g.P98ValidarDocumento(xml), g.MensajeError);
            var validador = new ValidadorV32(xml);
            Assert.True(validador.ValidacionCompleta(), validador.MensajeError);

            var ruta = Path.Combine(Apoyo.CarpetaTemporal(), "factura.xml");
            g.Cfd.SaveToFile(ruta, Generador);
            var texto = File.ReadAllText(ruta);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?><!--" + Generador + "--><cfdi:Comprobante", texto);
            var resumen = g.P97LeerXmlV32(ruta);
            Assert.Contains("RfcEmisor: AAA010101AAA", resumen);
            Assert.Contains("Conceptos: 2", resumen);
            Assert.Contains("Total: 290.00", resumen);
            Assert.DoesNotContain("UUID", resumen);
        }

        [Fact]
        public void P08_ContrasenaIncorrectaNoSella()
        {
            var g = new GeneradorV32();
            Assert.False(g.P08GenerarSelloDigital(Apoyo.Datos("csd/pruebas.key"), "otra"));
            Assert.StartsWith("Error al generar Sello:", g.MensajeError);
        }

        [Fact]
        public void P98_DocumentoQueRompeElEsquemaSeRechaza()
        {
            var g = Factura(DateTime.Now);
            g.Cfd.Receptor.rfc = "RFC-INVALIDO";
            Assert.False(g.P98ValidarDocumento(Xml(g)));
            Assert.Contains("rfc", g.MensajeError);

            var sinImpuestos = new XmlDocument();
            sinImpuestos.LoadXml(g.Cfd.Serialize(null, false).Replace("RFC-INVALIDO", "XAXX010101000"));
            var impuestos = sinImpuestos.DocumentElement["Impuestos", Comprobante.Namespace];
            impuestos.ParentNode.RemoveChild(impuestos);
            Assert.False(g.P98ValidarDocumento(Encoding.UTF8.GetBytes(sinImpuestos.OuterXml)));
        }

        [Fact]
        public void ValidadorV32_RechazaSelloAlteradoCertificadoNoCsdYFechasFueraDeRegla()
        {
            Func<byte[], string> validar = xml =>
            {
                var v = new ValidadorV32(xml);
                return v.ValidacionCompleta() ? null : v.MensajeError;
            };

            var alterada = Factura(DateTime.Now);
            alterada.Cfd.total = 1000m;
            Assert.Contains("<Codigo>302</Codigo>", validar(Xml(alterada)));

            Assert.Contains("<Codigo>303</Codigo>", validar(Xml(Factura(DateTime.Now, "fiel"))));
            Assert.Contains("<Codigo>305</Codigo>", validar(Xml(Factura(DateTime.Now, "vencido"))));
            Assert.Contains("Han pasado más de 72 horas", validar(Xml(Factura(DateTime.Now.AddHours(-73)))));
            Assert.Contains("La fecha es posterior a la fecha actual", validar(Xml(Factura(DateTime.Now.AddHours(2)))));
            Assert.Contains("Espacios en blanco no colapsados", validar(Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(Xml(Factura(DateTime.Now))).Replace("><cfdi:Emisor", ">  <cfdi:Emisor"))));
        }
    }
}
