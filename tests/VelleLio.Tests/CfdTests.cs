using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using VelleLio.CFD;
using VelleLio.CFD.Core;
using VelleLio.CFD.Core.Addendas.VelleLio;
using VelleLio.CFD.Core.Complementos;
using VelleLio.CFD.Documentos;
using VelleLio.CFD.Handlers;
using VelleLio.CFD.Security;
using VelleLio.CFDI.Core;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// The CFD library (003) as ServiciosCFD drives it: DocumentoConfig gives the document, GuardarCFD checks the CSD,
    /// writes, chains and seals the XML, stamps a CFDI through the stand-in PAC and stores the file. No SQL Server runs
    /// here, so each save ends at the tblCFD insert that follows the file (a null transaction).
    /// </summary>
    [Collection("PAC")]
    public class CfdTests
    {
        private const string Contrasena = "12345678a";
        private readonly ServidorPacFixture _fixture;

        public CfdTests(ServidorPacFixture fixture) { _fixture = fixture; }

        /// <summary>What ServiciosCFD.Guardar puts in DatosExternos for GuardarCFD.</summary>
        internal static DatosExternos Datos(string pac = "VelleLio.CFDI.PAC_FD", string cer = "pruebas", string key = "pruebas",
            string contrasena = Contrasena, string passwordPac = ServidorPacFixture.Password)
        {
            return new DatosExternos
            {
                { "RutaCertificado", Apoyo.Datos("csd/" + cer + ".cer") }, { "RutaLlavePrivada", Apoyo.Datos("csd/" + key + ".key") },
                { "ContrasenaLlavePrivada", contrasena }, { "ValidarCSD", true }, { "RutaAlmacen", Apoyo.CarpetaTemporal() },
                { "NoGenerarPDF", true }, { "esVistaPrevia", false }, { "PAC", pac }, { "usuarioPAC", ServidorPacFixture.Usuario },
                { "passwordPAC", EncryptionHelper.Base64Encode(passwordPac) }, { "TipoAddenda", 0 }, { "Addenda", "" },
                { "TipoComplemento", 0 }, { "Complemento", "" }
            };
        }

        internal static Comprobante Cfd(DateTime fecha)
        {
            var c = new Comprobante("15", fecha, 12345, fecha.Year, "PAGO EN UNA SOLA EXHIBICION", 100m, 116m, TipoComprobante.ingreso,
                strSerie: "A", strMetodoDePago: "EFECTIVO", regimenFiscal: "Régimen General de Ley Personas Morales");
            return Partes(c);
        }

        internal static Comprobante Cfdi(DateTime fecha)
        {
            var c = new Comprobante("16", fecha, "PAGO EN UNA SOLA EXHIBICION", 100m, 116m, TipoComprobante.ingreso,
                strSerie: "B", strMetodoDePago: "EFECTIVO", moneda: "MXN", regimenFiscal: "Régimen General de Ley Personas Morales");
            return Partes(c);
        }

        private static Comprobante Partes(Comprobante c)
        {
            c.AgregarEmisor("AAA010101AAA", "EMPRESA DE PRUEBAS SA DE CV", "Av. Constitución", "Monterrey", "Nuevo León", "México", "64000",
                strLocalidad: "Monterrey");
            c.AgregarReceptor("XAXX010101000", "México", "PÚBLICO EN GENERAL");
            c.AgregarConcepto(1m, "Artículo de prueba", 100m, 100m, "PIEZA");
            c.AgregarImpuestoTraslado(TipoImpuestoTraslado.IVA, 16m, 16m);
            return c;
        }

        /// <summary>GuardarCFD as ServiciosCFD calls it; returns the stored XML, or throws what the save threw first.</summary>
        internal static XmlDocument Guardar(string tipo, DatosExternos datos, Comprobante comprobante)
        {
            Contexto.Current.Clear(); // a new request: the context keeps the document data of the one being saved
            DocumentoBase documento = DocumentoConfig.ObtenerDocumento(tipo).CrearInstancia();
            var error = Assert.Throws<CFDException>(() => documento.GuardarCFD(null, datos, comprobante));
            var archivos = Directory.GetFiles(datos["RutaAlmacen"].ToString(), "*.xml", SearchOption.AllDirectories);
            if (archivos.Length == 0)
                throw error;
            Assert.Contains("Object reference", error.Message); // the tblCFD insert, with no transaction here
            var xml = new XmlDocument();
            xml.Load(Assert.Single(archivos));
            return xml;
        }

        /// <summary>A CFD goes without its namespace declarations, as Externo checks it (its schema has no target namespace).</summary>
        private static void ValidarEsquema(XmlDocument xml, string esquema)
        {
            var texto = esquema == "cfdv22.xsd" ? System.Text.RegularExpressions.Regex.Replace(xml.OuterXml, "\\s(xmlns|xsi)(:[\\w.-]+)?=\"[^\"]*\"", "") : xml.OuterXml;
            var ajustes = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            using (var xsd = typeof(CFDException).Assembly.GetManifestResourceStream("VelleLio.CFD.Schemes." + esquema))
                ajustes.Schemas.Add(null, XmlReader.Create(xsd));
            ajustes.ValidationEventHandler += (s, e) => throw new XmlSchemaValidationException(e.Message);
            using (var lector = XmlReader.Create(new StringReader(texto), ajustes))
                while (lector.Read()) { }
        }

        private static bool SelloValido(string cadena, string sello, string digestion)
        {
            var rsa = (RSACryptoServiceProvider)new X509Certificate2(Apoyo.Datos("csd/pruebas.cer")).PublicKey.Key;
            return rsa.VerifyData(Encoding.UTF8.GetBytes(cadena), digestion, Convert.FromBase64String(sello));
        }

        [Fact]
        public void Cfd22_SeEscribeEncadenaSellaYAlmacenaBajoEmitidos()
        {
            var datos = Datos();
            var comprobante = Cfd(new DateTime(2012, 5, 10, 12, 30, 0));
            var xml = Guardar("Ingreso", datos, comprobante);

            ValidarEsquema(xml, "cfdv22.xsd");
            var raiz = xml.DocumentElement;
            Assert.Equal("http://www.sat.gob.mx/cfd/2", raiz.NamespaceURI);
            Assert.Equal("30001000000300023708", raiz.GetAttribute("noCertificado"));
            Assert.Equal(comprobante.Sello, raiz.GetAttribute("sello"));
            Assert.StartsWith("||2.2|A|15|2012-05-10T12:30:00|12345|2012|ingreso|PAGO EN UNA SOLA EXHIBICION|100.00|116.00|EFECTIVO|Monterrey, Nuevo León|AAA010101AAA|",
                comprobante.CadenaOriginal);
            Assert.EndsWith("|IVA|16.00|16.00|16.00||", comprobante.CadenaOriginal);
            Assert.True(SelloValido(comprobante.CadenaOriginal, comprobante.Sello, "SHA1"));
            Assert.True(File.Exists(Path.Combine(datos["RutaAlmacen"].ToString(), "Emitidos\\2012\\05\\10\\", "AAA010101AAA_A15_XAXX010101000.xml")));
        }

        [Fact]
        public void CalculaFirma_HastaDosMilDiezEsMd5YDespuesSha1()
        {
            var llave = Apoyo.Datos("csd/pruebas.key");
            var md5 = ComprobanteFiscalBase.CalculaFirmaBase64(ComprobanteFiscalBase.CalculaFirma("||cadena||", llave, Contrasena, new DateTime(2010, 12, 31)));
            var sha1 = ComprobanteFiscalBase.CalculaFirmaBase64(ComprobanteFiscalBase.CalculaFirma("||cadena||", llave, Contrasena, new DateTime(2011, 1, 1)));
            Assert.True(SelloValido("||cadena||", md5, "MD5"));
            Assert.True(SelloValido("||cadena||", sha1, "SHA1"));
            Assert.True(new Ingreso().ValidaFirma(md5, Apoyo.Datos("csd/pruebas.cer"), "||cadena||", new DateTime(2010, 1, 1)));
            Assert.False(new Ingreso().ValidaFirma(md5, Apoyo.Datos("csd/pruebas.cer"), "||cadena||", new DateTime(2011, 1, 1)));
        }

        [Theory]
        [InlineData("VelleLio.CFDI.PAC_FD")]
        [InlineData("VelleLio.CFDI.PAC_SF")]
        [InlineData("VelleLio.CFDI.PAC_ATEB")]
        public void Cfdi32_SeTimbraPorElPacQueNombranLosDatosYSeCancela(string pac)
        {
            // The local-tax complement and the point-of-sale addenda as ServiciosCFD.Guardar builds them.
            var locales = new ImpuestosLocales { Version = "1.0", TotaldeRetenciones = "0.00", TotaldeTraslados = "2.00",
                TrasladosLocales = new System.Collections.Generic.List<TrasladosLocales> { new TrasladosLocales { ImpLocTrasladado = "ISH", TasaDeTraslado = "2.00", Importe = "2.00" } } };
            var complemento = locales.SerializeObject().Replace("<implocal:TrasladosLocales>", "").Replace("</implocal:TrasladosLocales>", "");
            var addenda = new InformacionAdicionalPuntoDeVenta { Sucursal = "Matriz", Moneda = new Moneda { TipoCambio = "1.00", Nombre = "PESOS" } }.SerializeObject();
            Assert.Equal("<implocal:ImpuestosLocales version=\"1.0\" TotaldeTraslados=\"2.00\" TotaldeRetenciones=\"0.00\" >" +
                "<implocal:TrasladosLocales Importe=\"2.00\" TasadeTraslado=\"2.00\" ImpLocTrasladado=\"ISH\" /></implocal:ImpuestosLocales>", complemento);
            Assert.Contains("<Moneda tipoCambio=\"1.00\" nombre=\"PESOS\"", addenda);

            var datos = Datos(pac);
            datos["TipoComplemento"] = 2;
            datos["Complemento"] = complemento;
            datos["Addenda"] = addenda;
            var comprobante = Cfdi(DateTime.Now.AddMinutes(-5));
            var xml = Guardar("Ingreso", datos, comprobante);

            var timbre = xml.SelectSingleNode("//*[local-name()='TimbreFiscalDigital']");
            var uuid = timbre.Attributes["UUID"].Value;
            Assert.Equal(uuid, comprobante.UUID);
            Assert.NotNull(_fixture.Servidor.Timbrador.Buscar(uuid));
            Assert.Equal("||1.0|" + uuid + "|" + timbre.Attributes["FechaTimbrado"].Value + "|" + comprobante.Sello + "|" +
                timbre.Attributes["noCertificadoSAT"].Value + "||", datos["CadenaOriginalComplemento"]);
            Assert.True(SelloValido(comprobante.CadenaOriginal, comprobante.Sello, "SHA1"));
            Assert.EndsWith("|IVA|16.00|16.00|16.00|1.0|0.00|2.00|ISH|2.00|2.00||", comprobante.CadenaOriginal);
            var addendaXml = xml.DocumentElement.LastChild;
            Assert.Equal("Addenda", addendaXml.Name);
            Assert.Equal("Matriz", addendaXml.FirstChild.Attributes["sucursal"].Value);
            xml.DocumentElement.RemoveChild(addendaXml);
            ValidarEsquema(xml, "cfdv32.xsd");

            // Cancel, balance and server date through the same PAC, as ServiciosCFD does with the stored XML.
            Contexto.Current.Clear();
            comprobante.ArchivoXML = xml.DocumentElement.OuterXml; // stored without its declaration
            var cancelacion = new DatosExternos { { "PAC", pac }, { "usuarioPAC", ServidorPacFixture.Usuario },
                { "passwordPAC", EncryptionHelper.Base64Encode(ServidorPacFixture.Password) }, { "rfcEmisor", "AAA010101AAA" },
                { "ContrasenaCSD", Contrasena }, { "RutaCer", Apoyo.Datos("csd/pruebas.cer") }, { "RutaKey", Apoyo.Datos("csd/pruebas.key") } };
            DocumentoBase documento = DocumentoConfig.ObtenerDocumento(1).CrearInstancia();
            documento.CancelarCFDI(cancelacion, comprobante);
            Assert.NotNull(_fixture.Servidor.Timbrador.Buscar(uuid).FechaCancelacion);

            documento.ObtenerCFDIDisponibles(cancelacion, out long usados, out long disponibles, out long contratados);
            Assert.True(disponibles > 0 && disponibles < 1000 || disponibles == int.MaxValue);
            documento.ObtenerFechaServidorPAC(cancelacion, out DateTime fecha);
            Assert.InRange(fecha, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ServiciosPAC_ObtenerCFDIsTimbradosDelPacNombrado()
        {
            var uuid = new VelleLio.CFDI.PAC_SF.PAC().Timbrar(new CFDITimbrado { Usuario = ServidorPacFixture.Usuario,
                Password = ServidorPacFixture.Password, Cfdi = ServidorPacFixture.Cfdi(folio: "SP-1") }).Uuid;
            var respuesta = new VelleLio.CFD.Models.ServiciosPAC().ObtenerCFDIsTimbrados(new CFDIParametrosBuscar
            {
                PAC = "VelleLio.CFDI.PAC_SF", Usuario = ServidorPacFixture.Usuario, Password = ServidorPacFixture.Password,
                uuid = uuid, limit = 10, limitSpecified = true
            });
            Assert.Equal(uuid, Assert.Single(respuesta.cfdis).uuid);
        }

        [Fact]
        public void GuardarCFD_RechazaCertificadoNoCSDLlaveAjenaYContrasenaErronea()
        {
            var error = Assert.Throws<CFDException>(() => Guardar("Ingreso", Datos(cer: "fiel", key: "fiel"), Cfd(new DateTime(2012, 5, 10))));
            Assert.Equal(1, error.NumeroError);
            Assert.Equal("El Certificado usado no corresponde a un Certificado de Sello Digital válido.", error.Message);

            error = Assert.Throws<CFDException>(() => Guardar("Egreso", Datos(key: "fiel"), Cfd(new DateTime(2012, 5, 10))));
            Assert.StartsWith("El sello asignado al CFD se ha evaluado como NO válido.", error.Message);

            error = Assert.Throws<CFDException>(() => Guardar("Traslado", Datos(contrasena: "otra"), Cfd(new DateTime(2012, 5, 10))));
            Assert.Equal("La contraseña para abrir la llave privada de Certificado de Sello Digital no es válida.", error.Message);
        }

        [Fact]
        public void GuardarCFD_ElErrorDelPacLlegaComoCFDExceptionSinGuardarNada()
        {
            var antes = _fixture.Servidor.Timbrador.Timbrados.Count;
            var datos = Datos(cer: "vencido", key: "vencido");
            var error = Assert.Throws<CFDException>(() => Guardar("Ingreso", datos, Cfdi(DateTime.Now.AddMinutes(-5))));
            Assert.Contains("La fecha de emisión no está dentro de la vigencia del CSD del Emisor.", error.Message);

            datos = Datos(passwordPac: "otra");
            error = Assert.Throws<CFDException>(() => Guardar("Ingreso", datos, Cfdi(DateTime.Now.AddMinutes(-5))));
            Assert.Contains("Usuario o contraseña inválidos.", error.Message);

            datos = Datos(pac: "VelleLio.CFDI.PAC_XX");
            Assert.Throws<CFDException>(() => Guardar("Ingreso", datos, Cfdi(DateTime.Now.AddMinutes(-5))));
            Assert.Empty(Directory.GetFiles(datos["RutaAlmacen"].ToString(), "*", SearchOption.AllDirectories));
            Assert.Equal(antes, _fixture.Servidor.Timbrador.Timbrados.Count);
        }
    }
}
