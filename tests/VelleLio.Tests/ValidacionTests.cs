using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using VelleLio.CFD;
using VelleLio.CFD.Documentos;
using VelleLio.CFD.Handlers;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// Checking CFDs (003) against the stand-ins of the validation web service and of the SAT's page: a zip of XMLs,
    /// a printed CFD, and a received CFD (Externo), as ServiciosCFD drives them.
    /// </summary>
    [Collection("PAC")]
    public class ValidacionTests
    {
        private static readonly DateTime Fecha = new DateTime(2021, 3, 15, 10, 0, 0);

        private static string CfdSellado()
        {
            return CfdTests.Guardar("Ingreso", CfdTests.Datos(), CfdTests.Cfd(Fecha)).OuterXml;
        }

        private static byte[] Zip(params string[] nombresYXml)
        {
            var salida = new MemoryStream();
            using (var zip = new ZipArchive(salida, ZipArchiveMode.Create, true))
                for (int i = 0; i < nombresYXml.Length; i += 2)
                    using (var escritor = new StreamWriter(zip.CreateEntry(nombresYXml[i]).Open(), new UTF8Encoding(false)))
                        escritor.Write(nombresYXml[i + 1]);
            return salida.ToArray();
        }

        private static DatosExternos Cuenta(object zip)
        {
            return new DatosExternos { { "Zip", zip }, { "Usuario", ServidorPacFixture.Usuario }, { "Contrasena", ServidorPacFixture.Password } };
        }

        /// <summary>With both services' addresses on a port where nothing listens (an application domain of its own).</summary>
        public class SinServicios : PruebaAislada
        {
            protected override void Probar()
            {
                var documento = DocumentoConfig.ObtenerDocumento("Externo").CrearInstancia();
                var error = Assert.Throws<CFDException>(() => documento.ValidarComprobante(Cuenta(Zip("valido.xml", "<Comprobante/>")), out var r));
                Assert.StartsWith("El Servicio Web de validación no a respondido", error.Message);
                error = Assert.Throws<CFDException>(() => documento.GuardarCFD(null, new DatosExternos { { "RutaAlmacen", Apoyo.CarpetaTemporal() }, { "XMLRecibido", CfdSellado() } }));
                Assert.Equal("Ha ocurrido un error al hacer la validación en línea en el sitio del SAT.", error.Message);
            }
        }

        [Fact]
        public void ValidarComprobante_ElValidoPasaYElAlteradoNo()
        {
            var cfd = CfdSellado();
            var cfdi = CfdTests.Guardar("Ingreso", CfdTests.Datos(), CfdTests.Cfdi(DateTime.Now.AddMinutes(-5)));
            cfdi.DocumentElement.RemoveChild(cfdi.DocumentElement.LastChild); // its Addenda, which is no part of the CFDI's schema
            var zip = Zip("valido.xml", cfd, "alterado.xml", cfd.Replace("total=\"116.00\"", "total=\"1116.00\""),
                "timbrado.xml", cfdi.OuterXml, "roto.xml", "<Comprobante");

            DocumentoConfig.ObtenerDocumento("Externo").CrearInstancia().ValidarComprobante(Cuenta(zip), out var resultados);

            Assert.Equal(new[] { "valido.xml", "alterado.xml", "timbrado.xml" }, resultados.Select(r => r.NombreXml));
            var valido = resultados[0];
            Assert.True(valido.EsCFD);
            Assert.Equal("AAA010101AAA", valido.RfcEmisor);
            Assert.Equal("OK", valido.Status);
            Assert.All(valido.DetalleValidacion, d => Assert.True(d.Status, d.Mensaje));
            var alterado = resultados[1];
            Assert.Equal("NO", alterado.Status);
            Assert.Contains(alterado.DetalleValidacion, d => !d.Status && d.Mensaje == "El sello no corresponde a la cadena original del comprobante.");
            Assert.False(resultados[2].EsCFD);
            Assert.Equal("OK", resultados[2].Status);
        }

        [Fact]
        public void ValidarComprobantePapel_DiceQueCumpleYQueNo()
        {
            Func<long, string> validar = folio =>
            {
                var datos = Cuenta(null);
                datos.Add("RfcEmisor", "AAA010101AAA");
                datos.Add("Serie", "A");
                datos.Add("Folio", folio);
                datos.Add("NumeroAprobacion", "12345");
                datos.Add("AnioAprobacion", 2021);
                datos.Add("FechaEmision", Fecha);
                datos.Add("NumeroCertificado", "30001000000300023708");
                DocumentoConfig.ObtenerDocumento(1).CrearInstancia().ValidarComprobantePapel(datos, out var resultado);
                return resultado;
            };
            Assert.Equal("El certificado se encuentra Activo.|true,El Certificado se encuentra registrado en los controles del SAT.|true," +
                "El Número y Año de Aprobación se encuentran registrados en los controles del SAT.|true," +
                "La Serie y el Folio se encuentran registrados en los controles del SAT.|true,Fecha de Emisión valida.|true", validar(15));
            Assert.Contains("La Serie y el Folio no se encuentran registrados en los controles del SAT.|false", validar(500));
        }

        [Fact]
        public void Externo_GuardaElRecibidoConLoQueDiceLaPaginaDelSat()
        {
            var cfd = CfdSellado();
            var datos = new DatosExternos { { "RutaAlmacen", Apoyo.CarpetaTemporal() }, { "XMLRecibido", cfd } };
            Assert.Throws<CFDException>(() => DocumentoConfig.ObtenerDocumento("Externo").CrearInstancia().GuardarCFD(null, datos)); // the tblCFD insert
            Assert.True(datos.EsCFDValido());
            Assert.True(File.Exists(Path.Combine(datos["RutaAlmacen"].ToString(), "Recibidos\\2021\\03\\15\\", "AAA010101AAA_A15_XAXX010101000.xml")));

            datos = new DatosExternos { { "RutaAlmacen", Apoyo.CarpetaTemporal() }, { "XMLRecibido", cfd.Replace("folio=\"15\"", "folio=\"500\"") } };
            Assert.Throws<CFDException>(() => DocumentoConfig.ObtenerDocumento("Externo").CrearInstancia().GuardarCFD(null, datos));
            Assert.False(datos.TieneSerieFolioValido);
            Assert.True(datos.TieneCertificadoValido);
            Assert.False(datos.EsCFDValido());
        }

        [Fact]
        public void Errores_ServicioCaidoZipMaloCuentaAjenaYXmlMalFormado()
        {
            var documento = DocumentoConfig.ObtenerDocumento("Externo").CrearInstancia();
            var error = Assert.Throws<CFDException>(() => documento.ValidarComprobante(Cuenta(new byte[] { 1, 2, 3 }), out var r));
            Assert.Contains("El archivo recibido no es un zip válido.", error.Message);

            var ajena = Cuenta(Zip("valido.xml", CfdSellado()));
            ajena["Contrasena"] = "otra";
            error = Assert.Throws<CFDException>(() => documento.ValidarComprobante(ajena, out var r));
            Assert.Contains("Usuario o contraseña inválidos.", error.Message);

            var configuracion = Path.Combine(Apoyo.CarpetaTemporal(), "VelleLio.Tests.dll.config");
            File.WriteAllText(configuracion, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
                .Replace("127.0.0.1:45190/ValidationCFD.asmx", "127.0.0.1:9/ValidationCFD.asmx").Replace("127.0.0.1:45190/Sicofi", "127.0.0.1:9/Sicofi"));
            Assert.Null(Apoyo.EnDominioWeb<SinServicios>(configuracion));

            Assert.Throws<XmlException>(() => documento.GuardarCFD(null, new DatosExternos { { "RutaAlmacen", Apoyo.CarpetaTemporal() }, { "XMLRecibido", "<Comprobante" } }));
        }
    }
}
