using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using VelleLio.CFD;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.CFD.Generadores;
using Xunit;
using ZXing;

namespace VelleLio.Tests
{
    /// <summary>The PDF of a CFD/CFDI (GeneradorPDF over the web application's layouts) as GuardarCFD and the reprint drive it.</summary>
    [Collection("PAC")]
    public class PdfTests
    {
        private static string Plantilla(string nombre)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports", "Especiales", "Facturas", nombre);
        }

        private static string Texto(byte[] pdf) { return Encoding.GetEncoding(1252).GetString(pdf); }

        /// <summary>The JPEG images of a PDF, in the order they were placed.</summary>
        private static List<Bitmap> Imagenes(byte[] pdf)
        {
            var imagenes = new List<Bitmap>();
            foreach (Match m in Regex.Matches(Texto(pdf), @"/DCTDecode /Length (\d+) >>\nstream\n"))
                imagenes.Add(new Bitmap(new MemoryStream(pdf, m.Index + m.Length, int.Parse(m.Groups[1].Value))));
            return imagenes;
        }

        private static string Qr(Bitmap imagen)
        {
            var lector = new BarcodeReader { Options = { TryHarder = true, PossibleFormats = new[] { BarcodeFormat.QR_CODE } } };
            var resultado = lector.Decode(imagen);
            return resultado == null ? null : resultado.Text;
        }

        [Fact]
        public void Cfdi_GuardarCFDEscribeSuPdfConElQrYLaCopiaRazonada()
        {
            var datos = CfdTests.Datos();
            datos["NoGenerarPDF"] = false;
            datos.Add("RutaRpx", Plantilla("cfdi.rpx"));
            datos.Add("RutaLogotipoRpx", Plantilla("logotipo.png"));
            datos.Add("EsInterfaz", false);
            datos.Add("Razones", new[] { "ORIGINAL", "COPIA" });
            var comprobante = CfdTests.Cfdi(DateTime.Now.AddMinutes(-5));
            var xml = CfdTests.Guardar("Ingreso", datos, comprobante);

            var carpeta = Directory.GetFiles(datos["RutaAlmacen"].ToString(), "*.xml", SearchOption.AllDirectories)[0];
            var pdf = File.ReadAllBytes(Path.ChangeExtension(carpeta, ".pdf"));
            var texto = Texto(pdf);
            Assert.StartsWith("%PDF-1.4", texto);
            foreach (var dato in new[] { "AAA010101AAA", "XAXX010101000", "116.00", comprobante.UUID, "Art\u00EDculo de prueba", "EFECTIVO" })
                Assert.Contains(dato, texto);
            var imagenes = Imagenes(pdf);
            Assert.Equal(2, imagenes.Count); // the logo and the QR code
            Assert.Equal("?re=AAA010101AAA&rr=XAXX010101000&tt=0000000116.000000&id=" + comprobante.UUID, Qr(imagenes[1]));

            var razonado = Texto(File.ReadAllBytes(carpeta.Replace(".xml", "_RAZONADO.pdf")));
            Assert.Equal(2, Regex.Matches(razonado, "/Type /Page /Parent").Count);
            Assert.Contains("(ORIGINAL) Tj", razonado);
            Assert.Contains("(COPIA) Tj", razonado);
        }

        [Fact]
        public void Cfd_LaReimpresionDeUnCancelado_LlevaSuCbbSusMercanciasYLaMarcaDeAgua()
        {
            var comprobante = CfdTests.Cfd(new DateTime(2012, 5, 10, 12, 30, 0));
            var xml = CfdTests.Guardar("Ingreso", CfdTests.Datos(), comprobante);
            var cbb = Path.Combine(Apoyo.CarpetaTemporal(), "cbb.png");
            new GeneradorImagenCBB().GrabarImagen(cbb, GeneradorQRCode.GenerarQRCode("AAA010101AAA", "XAXX010101000", "116.00", "A15"));

            comprobante.Estatus = EstatusDoc.Cancelado;
            var datos = new DatosExternos
            {
                { "XmlAlmacenado", xml.DocumentElement.OuterXml }, { "RutaRpx", Plantilla("cfd.rpx") }, { "RutaLogotipoRpx", "" },
                { "RutaCBB", cbb }, { "EsInterfaz", false }, { "fechaCancelacion", "11/05/2012" }, { "observacionesCancelacion", "Error en el precio" },
                { "DatosCartaPorte", new System.Collections.Hashtable { { "detalleCartaPorte", new List<VelleLio.CFD.Core.CartaPorte.CartaPorteDetalle> {
                    new VelleLio.CFD.Core.CartaPorte.CartaPorteDetalle { Codigo = "T-1", Descripcion = "Tarimas", Cantidad = 12.5m, Unidad = "PZA", Peso = "300 kg" } } } } }
            };
            var salida = new MemoryStream();
            new GeneradorPDF().Generar(out object documento, comprobante, salida, datos, "", true);

            var pdf = salida.ToArray();
            var texto = Texto(pdf);
            foreach (var dato in new[] { "AAA010101AAA", "XAXX010101000", "116.00", "12345", comprobante.Sello.Substring(0, 40), "||2.2|A|15|2012-05-10T12:30:00|",
                "CANCELADO", "11/05/2012", "Error en el precio", "(Tarimas) Tj", "(12.5) Tj", "(300 kg) Tj" })
                Assert.Contains(dato, texto);
            Assert.Equal("?re=AAA010101AAA&rr=XAXX010101000&tt=116.00&id=A15", Qr(Assert.Single(Imagenes(pdf))));
            Assert.NotNull(documento);
        }

        [Fact]
        public void Generar_SinPlantillaNoEscribeNadaYConUnaMalaLanzaCFDException()
        {
            var comprobante = CfdTests.Cfd(new DateTime(2012, 5, 10, 12, 30, 0));
            var xml = CfdTests.Guardar("Ingreso", CfdTests.Datos(), comprobante).DocumentElement.OuterXml;
            Func<string, string, byte[]> generar = (plantilla, logotipo) =>
            {
                var salida = new MemoryStream();
                new GeneradorPDF().Generar(out object documento, comprobante, salida,
                    new DatosExternos { { "XmlAlmacenado", xml }, { "RutaRpx", plantilla }, { "RutaLogotipoRpx", logotipo }, { "EsInterfaz", false } }, "", true);
                return salida.ToArray();
            };

            Assert.Empty(generar(Plantilla("no-existe.rpx"), ""));

            var mala = Path.Combine(Apoyo.CarpetaTemporal(), "mala.rpx");
            File.WriteAllText(mala, "<ActiveReportsLayout><Sections>");
            var error = Assert.Throws<CFDException>(() => generar(mala, ""));
            Assert.StartsWith("Hubo un error al generar el documento PDF", error.Message);

            // A logo that is missing, or is no image, leaves its picture empty; the PDF is still written.
            Assert.Empty(Imagenes(generar(Plantilla("cfd.rpx"), Plantilla("no-existe.png"))));
            Assert.Empty(Imagenes(generar(Plantilla("cfd.rpx"), Plantilla("cfd.rpx"))));
            Assert.Single(Imagenes(generar(Plantilla("cfd.rpx"), Plantilla("logotipo.png"))));
        }
    }
}
