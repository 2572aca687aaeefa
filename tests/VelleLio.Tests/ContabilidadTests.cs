using System;
using System.IO;
using System.Xml;
using QuasaRo.Addendas.Renmeno;
using QuasaRo.Utilerias.Validador;
using QuasaRoVB6;
using Xunit;

namespace VelleLio.Tests
{
    [Collection("PAC")]
    public class ContabilidadTests
    {
        private static XmlElement Leer(string ruta)
        {
            var documento = new XmlDocument();
            documento.Load(ruta);
            return documento.DocumentElement;
        }

        [Fact]
        public void FachadaContabilidad_EscribeBalanzaCatalogoYPolizas()
        {
            var carpeta = Apoyo.CarpetaTemporal();
            var contabilidad = new FachadaContabilidad();

            contabilidad.BalanzaCrear("AAA010101AAA", 11, 2026);
            contabilidad.BalanzaAgregarCuenta("100.50", "50", "1010", "1500.25", "1449.75");
            contabilidad.BalanzaAgregarCuenta("0", "300", "4010", "-300", "0");
            contabilidad.BalanzaGuardar(carpeta + "balanza.xml");
            var balanza = Leer(carpeta + "balanza.xml");
            Assert.Equal("http://www.sat.gob.mx/esquemas/ContabilidadE/1_0/BalanzaComprobacion", balanza.NamespaceURI);
            Assert.Equal("BCE:Balanza", balanza.Name);
            Assert.Equal("2", balanza.GetAttribute("TotalCtas"));
            Assert.Equal("11", balanza.GetAttribute("Mes"));
            var cuenta = (XmlElement)balanza.FirstChild;
            Assert.Equal("1010|1449.75|100.50|50|1500.25", string.Join("|", cuenta.GetAttribute("NumCta"), cuenta.GetAttribute("SaldoIni"),
                cuenta.GetAttribute("Debe"), cuenta.GetAttribute("Haber"), cuenta.GetAttribute("SaldoFin")));

            contabilidad.CatalogoDeCuentasCrear("AAA010101AAA", 1, 2026);
            contabilidad.CatalogoDeCuentasAgregarCuenta("100", "Activo", "D", 1, "1000", null);
            contabilidad.CatalogoDeCuentasAgregarCuenta("102.01", "Bancos nacionales", "D", 2, "1010", "1000");
            contabilidad.CatalogoDeCuentasGuardar(carpeta + "catalogo.xml");
            var catalogo = Leer(carpeta + "catalogo.xml");
            Assert.Equal("catalogocuentas:Catalogo", catalogo.Name);
            Assert.Equal("01", catalogo.GetAttribute("Mes"));
            Assert.Equal("1000", ((XmlElement)catalogo.ChildNodes[1]).GetAttribute("SubCtaDe"));
            Assert.False(((XmlElement)catalogo.ChildNodes[0]).HasAttribute("SubCtaDe"));

            contabilidad.PolizasCrear("AAA010101AAA", 11, 2026);
            var poliza = contabilidad.PolizasAgregarPoliza(1, "I-15", "2026-11-30", "Cobro de la factura A-101");
            var cargo = contabilidad.PolizasAgregarTransaccion("1010", "Depósito", "1160", "0", "USD", "18.5", poliza);
            var abono = contabilidad.PolizasAgregarTransaccion("4010", "Venta", "0", "1160", "", "0", poliza);
            contabilidad.PolizasTransaccionAgregarCheque("002", "Cliente SA", "0123456789", "2026-11-29", "1160", "881", "XAXX010101000", cargo);
            contabilidad.PolizasTransaccionAgregarTransferencia("012", "002", "Empresa", "111", "222", "2026-11-30", "1160", "AAA010101AAA", cargo);
            contabilidad.PolizasTransaccionAgregarComprobante("1160", "XAXX010101000", "049760E5-3E86-4148-8C7B-DF69AB945026", abono);
            contabilidad.PolizasGuardar(carpeta + "polizas.xml");
            var polizas = Leer(carpeta + "polizas.xml");
            Assert.Equal("PLZ:Polizas", polizas.Name);
            var p = (XmlElement)polizas.FirstChild;
            Assert.Equal("1|I-15|2026-11-30", p.GetAttribute("Tipo") + "|" + p.GetAttribute("Num") + "|" + p.GetAttribute("Fecha"));
            var t1 = (XmlElement)p.ChildNodes[0];
            Assert.Equal("USD|18.5", t1.GetAttribute("Moneda") + "|" + t1.GetAttribute("TipCamb"));
            Assert.Equal(new[] { "PLZ:Cheque", "PLZ:Transferencia" }, new[] { t1.ChildNodes[0].Name, t1.ChildNodes[1].Name });
            Assert.Equal("881", ((XmlElement)t1.ChildNodes[0]).GetAttribute("Num"));
            var t2 = (XmlElement)p.ChildNodes[1];
            Assert.False(t2.HasAttribute("TipCamb"));
            Assert.Equal("049760E5-3E86-4148-8C7B-DF69AB945026", ((XmlElement)t2.FirstChild).GetAttribute("UUID_CFDI"));
        }

        [Fact]
        public void FachadaContabilidad_IdentificadorDesconocidoYDatosFaltantes()
        {
            var contabilidad = new FachadaContabilidad();
            Assert.Throws<InvalidOperationException>(() => contabilidad.BalanzaAgregarCuenta("1", "1", "1010", "1", "1"));
            Assert.Equal(string.Empty, contabilidad.PolizasAgregarTransaccion("1010", "x", "1", "0", "", "0", "sin-polizas"));

            contabilidad.PolizasCrear("AAA010101AAA", 11, 2026);
            var poliza = contabilidad.PolizasAgregarPoliza(3, "D-1", "2026-11-30", "Ajuste");
            Assert.Equal(string.Empty, contabilidad.PolizasAgregarTransaccion("1010", "x", "1", "0", "", "0", Guid.NewGuid().ToString()));
            var transaccion = contabilidad.PolizasAgregarTransaccion("1010", "x", "1", "0", "", "0", poliza);
            contabilidad.PolizasTransaccionAgregarComprobante("1", "XAXX010101000", "uuid", "otro-identificador");
            Assert.Throws<FormatException>(() => contabilidad.PolizasTransaccionAgregarComprobante("", "XAXX010101000", "uuid", transaccion));

            var ruta = Apoyo.CarpetaTemporal() + "polizas.xml";
            contabilidad.PolizasGuardar(ruta);
            Assert.Equal(0, Leer(ruta).GetElementsByTagName("PLZ:Comprobantes").Count);
            Assert.Throws<ArgumentOutOfRangeException>(() => contabilidad.CatalogoDeCuentasCrear("AAA010101AAA", 13, 2026));
        }

        [Fact]
        public void AddendaRenmeno_SeIntegraAlCfdiTimbrado()
        {
            var renmeno = new QuasaRo.Addendas.Renmeno.Fachada();
            Assert.Null(renmeno.GetNodoAddenda());
            renmeno.Renmeno_P001_Factura(FacturaTipoDocumento.Factura, "A-101", new DateTime(2026, 12, 1), "OC-55", "R1", null);
            renmeno.Renmeno_P002_Moneda(FacturaMonedaTipoMoneda.MXN, 0m, "DOSCIENTOS NOVENTA PESOS 00/100 M.N.");
            renmeno.Renmeno_P003_Proveedor("PRV-9");
            renmeno.Renmeno_P004_FacturaEntrega("Hidalgo", "64000", "12", null, "Planta Norte");
            renmeno.Renmeno_P005_Detalle_Agregar(2m, "A-1", "Tornillo", 0m, 200m, "1", 0m, 100m, "PIEZA");
            renmeno.Renmeno_P006_SubTotal(250m);
            renmeno.Renmeno_P008_Descuento("Pronto pago", 5m, FacturaDescuentosTipo.Financiero);
            renmeno.Renmeno_P009_Traslados_Agregar(40m, 16m, "IVA");
            renmeno.Renmeno_P007_Total(290m);

            var g = QuasaRoTests.Factura(DateTime.Now.AddMinutes(-1));
            Assert.False(g.Addenda_Integrar(renmeno.GetNodoAddenda()));
            Assert.Equal("No se ha creado el documento XML.", g.MensajeError);
            Assert.True(g.P09TimbrarDocumento(false, true), g.MensajeError);
            Assert.True(g.Addenda_Integrar(renmeno.GetNodoAddenda()));

            var ruta = Apoyo.CarpetaTemporal() + "cfdi.xml";
            Assert.True(g.GuardarXml(ruta));
            var addenda = (XmlElement)Leer(ruta).GetElementsByTagName("cfdi:Addenda")[0].FirstChild;
            Assert.Equal("http://recepcionfe.cliente.example/cfd/addenda/v1", addenda.NamespaceURI);
            Assert.Equal("A-101|Factura|2026-12-01", addenda.GetAttribute("Folio") + "|" + addenda.GetAttribute("TipoDocumento") + "|" + addenda.GetAttribute("Fecha"));
            Assert.Equal(new[] { "Moneda", "Proveedor", "Entrega", "Detalles", "Descuentos", "Subtotal", "Traslados", "Total" },
                System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<XmlNode>(addenda.ChildNodes), n => n.LocalName));
            Assert.False(((XmlElement)addenda["Moneda", addenda.NamespaceURI]).HasAttribute("TipoCambio"));

            var validador = new ValidadorV32(File.ReadAllBytes(ruta));
            Assert.True(validador.ValidacionCompleta(), validador.MensajeError);
        }
    }
}
