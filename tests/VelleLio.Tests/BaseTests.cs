using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web.Mvc;
using System.Xml;
using netDumbster.smtp;
using VelleLio.Base.Excepciones;
using VelleLio.Base.Security;
using VelleLio.Base.Sockets;
using VelleLio.Base.Utils;
using VelleLio.Base.View;
using VelleLio.CFDI.Core;
using Xunit;

namespace VelleLio.Tests
{
    public class Cheque
    {
        public bool EsVistaPrevia { get; set; }
        public string Empresa { get; set; }
        public string Nombre { get; set; }
        public decimal Saldo { get; set; }
    }

    public class BaseTests
    {
        [Fact]
        public void Num2Letra_EscribeElImporteConCentavos()
        {
            Assert.Equal("UN PESO 50/100 M.N.", Num2Letra.Convertir(1.50, "").Trim());
            Assert.Equal("UN MIL DOSCIENTOS TREINTA Y CUATRO PESOS 05/100 M.N.", Num2Letra.Convertir(1234.05, "").Trim());
            Assert.Equal("UN MIL MILLONES PESOS 00/100 M.N.", Num2Letra.Convertir(1000000000, "").Trim());
            Assert.Equal("ONE MILLION DOLLARS 00/100", Num2Letra.Convertir(1000000, "DOLLARS", 2).Trim());
        }

        [Fact]
        public void JsonManager_LlevaYTraeLaRespuestaDeBusquedaDelPac()
        {
            var respuesta = new CFDIResponseBuscar
            {
                cantidad = 1, cantidadSpecified = true, mensaje = "ok", status = 200,
                cfdis = new List<CFDIDatos> { new CFDIDatos { uuid = "A1B2", total = 116.5m, totalSpecified = true, emisorRFC = "AAA010101AAA" } }
            };
            var json = JsonManager.ConvertObjectToJSON(respuesta, "datos");
            Assert.StartsWith("{ datos: {", json);

            var leido = (CFDIResponseBuscar)JsonManager.ConvertJsonToObject(typeof(CFDIResponseBuscar), JsonManager.ConvertObjectToJSON(respuesta));
            Assert.Equal("A1B2", leido.cfdis.Single().uuid);
            Assert.Equal(116.5m, leido.cfdis.Single().total);
            Assert.Equal("[{\"Nombre\":\"Ana\",\"Saldo\":\"3\"}]", JsonManager.ConvertDynamicToJSON(new List<object> { new { Nombre = "Ana", Saldo = 3 } }));
        }

        [Fact]
        public void JsonManager_RechazaUnJsonMalFormado()
        {
            Assert.ThrowsAny<Exception>(() => JsonManager.ConvertJsonToObject(typeof(CFDIResponseBuscar), "{cantidad:"));
        }

        [Fact]
        public void EncryptionHelper_Base64DecodeRestituyeElMas()
        {
            var codificado = EncryptionHelper.Base64Encode("<hibernate-configuration>ñ>>?~</hibernate-configuration>");
            Assert.Contains("+", codificado);
            Assert.Equal("<hibernate-configuration>ñ>>?~</hibernate-configuration>", EncryptionHelper.Base64Decode(codificado.Replace("+", "_mas_")));
        }

        [Fact]
        public void EncryptionHelper_CifraConLaClaveDeLaConfiguracion()
        {
            // TripleDES with the MD5 of the appSetting cryptoKey ("ClaveDePruebas" in App.config).
            Assert.Equal("ICvTsi9qH1TfoMBjW9ggeg==", EncryptionHelper.Encrypt("VelleLio"));
            Assert.Equal("VelleLio", EncryptionHelper.Decrypt("ICvTsi9qH1TfoMBjW9ggeg=="));
            Assert.Equal("ICvTsi9qH1TfoMBjW9ggeg==", VelleLio.CFD.Security.EncryptionHelper.Encrypt("VelleLio"));
            Assert.Equal("VelleLio", VelleLio.CFD.Security.EncryptionHelper.Decrypt("ICvTsi9qH1TfoMBjW9ggeg=="));
        }

        [Fact]
        public void Tools_EmpaquetarZipGuardaCadaArchivoUnaVez()
        {
            var carpeta = Apoyo.CarpetaTemporal();
            File.WriteAllText(carpeta + "a.xml", "<a/>");
            File.WriteAllText(carpeta + "b.xml", "<b/>");
            var zip = Tools.EmpaquetarZIP(new List<string> { carpeta + "a.xml", carpeta + "b.xml", carpeta + "a.xml" }, carpeta, "cfd.zip");

            using (var archivo = Ionic.Zip.ZipFile.Read(zip))
            {
                Assert.Equal(new[] { "a.xml", "b.xml" }, archivo.Entries.Select(e => e.FileName).OrderBy(n => n).ToArray());
            }
        }

        [Fact]
        public void Tools_ValidaUnXmlContraSuEsquema()
        {
            Tools.ValidarXMlConXSD(null, Apoyo.Datos("catalogo.xsd"), "urn:prueba:catalogo", "<catalogo xmlns=\"urn:prueba:catalogo\"><item clave=\"1\"/></catalogo>");
            var error = Assert.ThrowsAny<Exception>(() => Tools.ValidarXMlConXSD(null, Apoyo.Datos("catalogo.xsd"), "urn:prueba:catalogo",
                "<catalogo xmlns=\"urn:prueba:catalogo\"><item clave=\"uno\"/></catalogo>"));
            Assert.Contains("clave", error.Message);
        }

        [Fact]
        public void Tools_TransformaConUnaXsltIncrustadaEnQuienLlama()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<catalogo><item clave=\"7\"/><item clave=\"9\"/></catalogo>");
            var salida = new Tools().TransformarXMLconXSLT(xml, "VelleLio.Tests.Datos.mayusculas.xslt");
            Assert.Equal("|7|9||", Encoding.Unicode.GetString(Convert.FromBase64String(salida.DocumentElement.InnerText)));
        }

        [Fact]
        public void SocketServer_EnviaElMensajeAlClienteConectado()
        {
            var servidor = new SocketImportacionCatalogo { Puerto = 45505, Direccion = IPAddress.Loopback };
            servidor.StartSocketServer();
            using (var cliente = new TcpClient())
            {
                for (int i = 0; i < 50 && !cliente.Connected; i++)
                {
                    try { cliente.Connect(IPAddress.Loopback, 45505); } catch (SocketException) { System.Threading.Thread.Sleep(100); }
                }
                var flujo = cliente.GetStream();
                flujo.ReadTimeout = 200;
                var recibido = new StringBuilder();
                var buffer = new byte[256];
                for (int i = 0; i < 50 && recibido.Length == 0; i++)
                {
                    servidor.EnviarDatos("{\"Porcentage\":40}");
                    try { recibido.Append(Encoding.UTF8.GetString(buffer, 0, flujo.Read(buffer, 0, buffer.Length))); } catch (IOException) { }
                }
                Assert.StartsWith("{\"Porcentage\":40}", recibido.ToString());
            }
            servidor.StopSocketServer();
            Assert.Equal(enumStatusConnection.Disconnected, servidor.Status);
        }

        [Fact]
        public void Reporteador_EscribeElPdfYOcultaElEncabezadoDelChequeImpreso()
        {
            var carpeta = Apoyo.CarpetaTemporal();
            var datos = new List<Cheque>
            {
                new Cheque { EsVistaPrevia = false, Empresa = "Mi Empresa SA", Nombre = "Ana Lopez", Saldo = 10.5m },
                new Cheque { EsVistaPrevia = false, Empresa = "Mi Empresa SA", Nombre = "Luis Diaz", Saldo = 3m }
            };
            Reporteador.CargarReporte(Apoyo.Datos("cheque.rpx"), datos, carpeta + "cheque.pdf");
            var pdf = File.ReadAllText(carpeta + "cheque.pdf", Encoding.GetEncoding(1252));
            Assert.StartsWith("%PDF-1.4", pdf);
            Assert.Contains("(Ana Lopez) Tj", pdf);
            Assert.Contains("(Luis Diaz) Tj", pdf);
            Assert.Contains("(Fin \\(cheque\\)) Tj", pdf);
            Assert.DoesNotContain("Mi Empresa SA", pdf);

            datos[0].EsVistaPrevia = true;
            Reporteador.CargarReporte(Apoyo.Datos("cheque.rpx"), datos, carpeta + "vista.pdf");
            Assert.Contains("(Mi Empresa SA) Tj", File.ReadAllText(carpeta + "vista.pdf", Encoding.GetEncoding(1252)));
        }

        [Fact]
        public void Reporteador_SinPlantillaLanzaVelleLioException()
        {
            var error = Assert.Throws<VelleLioException>(() => Reporteador.CargarReporte(Apoyo.Datos("no-existe.rpx"), new List<Cheque>(), Path.GetTempFileName()));
            Assert.Equal("No existe la plantilla.", error.Message);
        }

        [Fact]
        public void ExportacionesXlsYRtf_EscribenElTextoDelReporte()
        {
            var reporte = Tools.ParametrizarRpt(Apoyo.Datos("reporte"),
                new List<Cheque> { new Cheque { Nombre = "Ana {Lopez}", Saldo = 10.5m }, new Cheque { Nombre = "Peña & Hijos", Saldo = 2m } });

            var xls = new ContextoPrueba();
            new XlsExportDataResult(reporte.Document).ExecuteResult(new ControllerContext { HttpContext = xls });
            var hoja = Encoding.UTF8.GetString(((RespuestaPrueba)xls.Response).Salida.ToArray());
            Assert.Equal("attachment;filename=report.xls", xls.Response.Headers["Content-Disposition"]);
            Assert.Contains("<Row><Cell><Data ss:Type=\"String\">Peña &amp; Hijos</Data></Cell><Cell><Data ss:Type=\"String\">2</Data></Cell></Row>", hoja);

            var rtf = new ContextoPrueba();
            new RtfExportDataResult(reporte.Document).ExecuteResult(new ControllerContext { HttpContext = rtf });
            var texto = Encoding.ASCII.GetString(((RespuestaPrueba)rtf.Response).Salida.ToArray());
            Assert.StartsWith("{\\rtf1", texto);
            Assert.Contains("Ana \\{Lopez\\}\\par", texto);
            Assert.Contains("Pe\\u241?a & Hijos\\par", texto);
        }

        [Fact]
        public void CorreoElectronico_EntregaAlServidorSmtp()
        {
            using (var smtp = SimpleSmtpServer.Start(45025))
            {
                CorreoElectronico.Enviar("", "127.0.0.1", 45025, false, "facturas@empresa.mx", "secreto",
                    new[] { "cliente@correo.mx", "", " otro@correo.mx " }, "Su factura", "<b>Adjunta</b>", null, "Facturación");

                for (int i = 0; i < 50 && smtp.ReceivedEmailCount == 0; i++) System.Threading.Thread.Sleep(100);
                var correo = smtp.ReceivedEmail.Single();
                Assert.Equal("facturas@empresa.mx", correo.FromAddress.Address);
                Assert.Equal(new[] { "cliente@correo.mx", "otro@correo.mx" }, correo.ToAddresses.Select(a => a.Address).ToArray());
                Assert.Equal("Su factura", correo.Headers["Subject"]);
            }
        }
    }
}
