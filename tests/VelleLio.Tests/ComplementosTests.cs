using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using QuasaRo.ComplementoComprobante;
using QuasaRo.Fachadas;
using QuasaRo.Utilerias.Validador;
using Xunit;

namespace VelleLio.Tests
{
    public class ComplementosTests
    {
        /// <summary>
        /// Seals the invoice with the complement, checks it as the library does (EsquemasV32 and ValidadorV32, whose
        /// seal check rebuilds the cadena) and against all the embedded schemas with no error let pass.
        /// </summary>
        private static string Sellar(Action<GeneradorV32> complemento)
        {
            var g = QuasaRoTests.Factura(DateTime.Now, complementos: complemento);
            var xml = QuasaRoTests.Xml(g);
            Assert.True(g.P98ValidarDocumento(xml), g.MensajeError);
            var validador = new ValidadorV32(xml);
            Assert.True(validador.ValidacionCompleta(), validador.MensajeError);

            var esquemas = new XmlSchemaSet { XmlResolver = null };
            var quasaro = typeof(GeneradorV32).Assembly;
            foreach (var recurso in quasaro.GetManifestResourceNames().Where(n => n.EndsWith(".xsd")))
                esquemas.Add(XmlSchema.Read(quasaro.GetManifestResourceStream(recurso), null));
            var errores = new List<string>();
            var opciones = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = esquemas };
            opciones.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            opciones.ValidationEventHandler += (s, e) => errores.Add(e.Message);
            using (var lector = XmlReader.Create(new MemoryStream(xml), opciones)) while (lector.Read()) { }
            Assert.Empty(errores);
            return g.CadenaOriginalCfd;
        }

        [Fact]
        public void Donataria()
        {
            var cadena = Sellar(g => g.P20AgregaComplementoDonataria("Este comprobante ampara un donativo.", "0123", "2015-03-01"));
            Assert.EndsWith("|40.00|1.1|0123|2015-03-01|Este comprobante ampara un donativo.||", cadena);
        }

        [Fact]
        public void NominaConPercepcionesDeduccionesHorasExtraEIncapacidad()
        {
            var cadena = Sellar(g =>
            {
                g.P21AgregarComplementoNomina("B5510768108", "120", "XEXX010101HNEXXXA4", 2, "12345678901", new DateTime(2026, 12, 15),
                    new DateTime(2026, 12, 1), new DateTime(2026, 12, 15), 15m, "Ventas", "012345678901234567", "002",
                    new DateTime(2020, 1, 6), 358, "Vendedor", "Base", "Diurna", "Quincenal", 350.5m, 1, 366.1m);
                g.P21AgregarComplementoNomina_Percepciones("001", "SUE", "Sueldo", 4000m, 0m);
                g.P21AgregarComplementoNomina_Percepciones("019", "HEX", "Horas extra", 200m, 100m);
                g.P21AgregarComplementoNomina_Deducciones("002", "ISR", "ISR", 0m, 350m);
                g.P21AgregarComplementoNomina_HorasExtra(2, NominaHorasExtraTipoHoras.Dobles, 4, 300m);
                g.P21AgregarComplementoNomina_Incapacidad(3m, 2, 150m);
                g.P21AgregarComplementoNomina_Cerrar();
            });
            Assert.Contains("|1.1|B5510768108|120|XEXX010101HNEXXXA4|2|12345678901|2026-12-15|2026-12-01|2026-12-15|15|Ventas|", cadena);
            Assert.Contains("|4200|100|001|SUE|Sueldo|4000|0|019|HEX|Horas extra|200|100|0|350|002|ISR|ISR|0|350|3|2|150|2|Dobles|4|300||", cadena);
        }

        [Fact]
        public void ImpuestosLocales()
        {
            var cadena = Sellar(g =>
            {
                g.P22AgregarComplementoImpuestoLocal_Retenciones("ISN", 2m, 5.255m);
                g.P22AgregarComplementoImpuestoLocal_Traslados("Hospedaje", 3m, 7.5m);
                g.P22AgregarComplementoImpuestoLocal_Cerrar();
            });
            Assert.EndsWith("|1.0|5.26|7.5|ISN|2|5.255|Hospedaje|3|7.5||", cadena);
        }

        [Fact]
        public void Detallista()
        {
            var cadena = Sellar(g =>
            {
                g.ComplementoDetallista01_Detallista(detallistaDocumentStatus.ORIGINAL, detallistaRequestForPaymentIdentificationEntityType.INVOICE);
                Assert.True(g.ComplementoDetallista02_SpecialInstruction(detallistaSpecialInstructionCode.ZZZ, "Sin instrucciones|adicionales"));
                Assert.True(g.ComplementoDetallista03_OrderIdentification("2026-12-01"));
                Assert.True(g.ComplementoDetallista04_IdentificacionDeOrden_AgregarIdentificacionReferencia("OC-778", detallistaOrderIdentificationReferenceIdentificationType.ON));
                Assert.True(g.ComplementoDetallista05_InformacionAdicional("A-101", detallistaReferenceIdentificationType.ATZ));
                g.ComplementoDetallista08_AgregarComprador("0007505000000", "Compras");
                g.ComplementoDetallista10_AgregarEnvioA_Opcional("0007505000011");
                g.ComplementoDetallista11_EnvioA_AgregarInformacionEnvio("Almacén Norte", ItemsChoiceType.name);
                g.ComplementoDetallista11_EnvioA_AgregarInformacionEnvio("Monterrey", ItemsChoiceType.city);
                g.ComplementoDetallista16_Currency(detallistaCurrencyCurrencyISOCode.MXN, 1m);
                g.ComplementoDetallista17_Currency_CurrencyFunction(detallistaCurrencyCurrencyFunction.BILLING_CURRENCY);
                g.ComplementoDetallista22_LineItem("1", "SimpleInvoiceLineItemType");
                g.ComplementoDetallista33_LineItem_TradeItemIdentification("7501000000017");
                g.ComplementoDetallista28_LineItem_InvoicedQuantity("2", "PCE");
                g.ComplementoDetallista31_LineItem_TotalLineAmount(200m, 232m);
                g.ComplementoDetallista38_TotalAmount(290m);
                g.ComplementoDetallista39_Cerrar();
            });
            Assert.Contains("|SimpleInvoiceType|1.3.1|AMC8.1|ORIGINAL|INVOICE|ZZZ|Sin instrucciones|adicionales|ON|OC-778|2026-12-01|ATZ|A-101|0007505000000|Compras|", cadena);
            Assert.Contains("|0007505000011|Almacén Norte|Monterrey|MXN|BILLING_CURRENCY|1|SimpleInvoiceLineItemType|1|7501000000017|PCE|2|200|232|290||", cadena);
        }

        [Fact]
        public void Detallista_PasosFueraDeOrdenOExcedidosNoSeAgregan()
        {
            var g = new GeneradorV32();
            Assert.False(g.ComplementoDetallista02_SpecialInstruction(detallistaSpecialInstructionCode.AAB, "texto"));
            Assert.Equal("No se ha llamado al metodo ComplementoDetallista01", g.MensajeError);
            Assert.False(g.ComplementoDetallista05_InformacionAdicional("x", detallistaReferenceIdentificationType.ON));

            g.ComplementoDetallista01_Detallista(detallistaDocumentStatus.COPY, detallistaRequestForPaymentIdentificationEntityType.CREDIT_NOTE);
            for (int i = 0; i < 4; i++) Assert.True(g.ComplementoDetallista02_SpecialInstruction(detallistaSpecialInstructionCode.AAB, "t" + i));
            Assert.False(g.ComplementoDetallista02_SpecialInstruction(detallistaSpecialInstructionCode.AAB, "quinta"));
            Assert.Equal("No puede agregar mas de 4 instrucciones.", g.MensajeError);
            for (int i = 0; i < 30; i++) Assert.True(g.ComplementoDetallista07_NotasDeEntrega_AgregarReferencia("r" + i));
            Assert.False(g.ComplementoDetallista07_NotasDeEntrega_AgregarReferencia("r30"));
            Assert.Equal("No puede agregar mas de 30 notas de Entrega.", g.MensajeError);
        }

        [Fact]
        public void NotariosPublicos()
        {
            var cadena = Sellar(g =>
            {
                g.ComplementoNotariosPublicos_01();
                g.ComplementoNotariosPublicos_02_DescInmuebles("03", "Hidalgo", "12", null, "Centro", null, null, "Monterrey", "19", "MEX", "64000");
                g.ComplementoNotariosPublicos_02_DatosOperacion(4512, "2026-12-10", "1500000", "1500", "240");
                g.ComplementoNotariosPublicos_02_DatosNotario("XEXX010101HNEXXXA4", 25, "19", "Monterrey");
                g.ComplementoNotariosPublicos_02_DatosEnajenante(false);
                g.ComplementoNotariosPublicos_02_DatosEnajenante_DatosUnEnajenante("Juan", "Pérez", null, "PEJJ800101AAA", "PEJJ800101HNLRNN01");
                g.ComplementoNotariosPublicos_02_DatosAdquiriente(true);
                g.ComplementoNotariosPublicos_02_DatosAdquiriente_DatosAdquirientesCopSC("Ana", "López", "Ruiz", "LORA800101AAA", "LORA800101MNLPZN01", "50");
                g.ComplementoNotariosPublicos_02_DatosAdquiriente_DatosAdquirientesCopSC("Luis", "Díaz", "Soto", "DISL800101AAA", "DISL800101HNLZTS01", "50");
                g.ComplementoNotariosPublicos_Cerrar();
            });
            Assert.EndsWith("|1.0|03|Hidalgo|12|Centro|Monterrey|19|MEX|64000|4512|2026-12-10|1500000.00|1500.00|240.00|XEXX010101HNEXXXA4|25|19|Monterrey|No|Juan|Pérez|PEJJ800101AAA|PEJJ800101HNLRNN01|Si|Ana|López|Ruiz|LORA800101AAA|LORA800101MNLPZN01|50.00|Luis|Díaz|Soto|DISL800101AAA|DISL800101HNLZTS01|50.00||", cadena);
        }

        [Fact]
        public void ConceptosConEducacionVehiculoYTerceros()
        {
            var cadena = Sellar(g =>
            {
                g.P04ConceptoComplementoIeduAgregar("1", "SERVICIO", null, "Colegiatura", "100", "100", "Pedro Ruiz", "RUXP100101HNLZXD01",
                    "Bachillerato o su equivalente", "1234-5", "RUXP800101AAA");
                g.P04ConceptoComplementoVehiculoAgregar("1", "PIEZA", null, "Automóvil", "100", "100", "0123456", "1HGCM82633A004352");
                g.P04ConceptoTerceros(1m, "PIEZA", null, "Mercancía de tercero", 100m, 100m, "TER010101AAA", "TERCERO SA", "IVA", 10.67m, "IVA", 16m, 16m);
            });
            Assert.Contains("|1.00|SERVICIO|Colegiatura|100.00|100.00|1.0|Pedro Ruiz|RUXP100101HNLZXD01|Bachillerato o su equivalente|1234-5|RUXP800101AAA|", cadena);
            Assert.Contains("|Automóvil|100.00|100.00|1.1|0123456|1HGCM82633A004352|", cadena);
            Assert.Contains("|Mercancía de tercero|100|100|1.1|TER010101AAA|TERCERO SA|IVA|10.67|IVA|16|16|", cadena);
        }
    }
}
