using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using ServidorPAC;
using VelleLio.CFDI.Core;
using VelleLio.CFDI.Core.Interfaces;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>The providers' stand-in on the port the tests' App.config points the PAC clients at.</summary>
    public class ServidorPacFixture : IDisposable
    {
        public const string Usuario = "cuenta@vellelio.mx", Password = "Secreta1";

        public ServidorPacFixture()
        {
            Servidor = new Servidor(45190);
            Servidor.AgregarCuenta(Usuario, Password);
            Servidor.AgregarCuenta("testing@solucionfactible.com", "<TEST_PASSWORD>");
            Servidor.AgregarRfc("AAA010101AAA");
            Servidor.Validacion.AgregarCertificado(Apoyo.Datos("csd/pruebas.cer"));
            Servidor.Validacion.AgregarFolios("AAA010101AAA", "A", 1, 100, 12345, 2021);
            Servidor.Iniciar();
        }

        public Servidor Servidor { get; private set; }

        public void Dispose() { Servidor.Dispose(); }

        /// <summary>An unstamped CFDI 3.2 of the test CSD's issuer (the stand-in checks its shape and certificate).</summary>
        public static byte[] Cfdi(string rfcEmisor = "AAA010101AAA", string folio = "1")
        {
            var certificado = Convert.ToBase64String(File.ReadAllBytes(Apoyo.Datos("csd/pruebas.cer")));
            var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" version=\"3.2\" serie=\"A\" folio=\"" + folio +
                "\" fecha=\"" + DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) +
                "\" sello=\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes("sello de prueba")) + "\" noCertificado=\"30001000000300023708\" certificado=\"" + certificado +
                "\" formaDePago=\"PAGO EN UNA SOLA EXHIBICION\" subTotal=\"100.00\" total=\"116.00\" tipoDeComprobante=\"ingreso\" metodoDePago=\"01\" LugarExpedicion=\"Monterrey\">" +
                "<cfdi:Emisor rfc=\"" + rfcEmisor + "\" nombre=\"EMPRESA DE PRUEBAS\"><cfdi:RegimenFiscal Regimen=\"General\"/></cfdi:Emisor>" +
                "<cfdi:Receptor rfc=\"XAXX010101000\" nombre=\"PUBLICO EN GENERAL\"/>" +
                "<cfdi:Conceptos><cfdi:Concepto cantidad=\"1\" unidad=\"PIEZA\" descripcion=\"Articulo\" valorUnitario=\"100.00\" importe=\"100.00\"/></cfdi:Conceptos>" +
                "<cfdi:Impuestos totalImpuestosTrasladados=\"16.00\"><cfdi:Traslados><cfdi:Traslado impuesto=\"IVA\" tasa=\"16.00\" importe=\"16.00\"/></cfdi:Traslados></cfdi:Impuestos>" +
                "</cfdi:Comprobante>";
            return Encoding.UTF8.GetBytes(xml);
        }
    }

    [CollectionDefinition("PAC")]
    public class ColeccionPac : ICollectionFixture<ServidorPacFixture>, ICollectionFixture<BaseDatosFixture> { }

    [Collection("PAC")]
    public class PacTests
    {
        private readonly ServidorPacFixture _fixture;

        public PacTests(ServidorPacFixture fixture) { _fixture = fixture; }

        public static IEnumerable<object[]> Proveedores()
        {
            yield return new object[] { "PAC_FD" };
            yield return new object[] { "PAC_SF" };
        }

        private static IPAC Crear(string proveedor)
        {
            return proveedor == "PAC_FD" ? (IPAC)new VelleLio.CFDI.PAC_FD.PAC() : new VelleLio.CFDI.PAC_SF.PAC();
        }

        private CFDIResultadoCertificacion Timbrar(string proveedor, byte[] cfdi, string usuario = ServidorPacFixture.Usuario, string password = ServidorPacFixture.Password)
        {
            return Crear(proveedor).Timbrar(new CFDITimbrado { Usuario = usuario, Password = password, Cfdi = cfdi, Zip = false });
        }

        [Theory]
        [MemberData(nameof(Proveedores))]
        public void Timbrar_AgregaElTimbreFiscalDigital(string proveedor)
        {
            var resultado = Timbrar(proveedor, ServidorPacFixture.Cfdi(folio: proveedor + "-1"));

            var xml = new XmlDocument();
            xml.LoadXml(Encoding.UTF8.GetString(resultado.CfdiTimbrado));
            var tfd = (XmlElement)xml.SelectSingleNode("//*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']");
            Assert.Equal(resultado.Uuid, tfd.GetAttribute("UUID"));
            Assert.Equal("1.0", resultado.VersionTFD);
            Assert.Equal(_fixture.Servidor.Timbrador.NoCertificadoSAT, resultado.CertificadoSAT);
            Assert.Equal(tfd.GetAttribute("selloSAT"), resultado.SelloSAT);
            Assert.Equal(xml.DocumentElement.GetAttribute("sello"), tfd.GetAttribute("selloCFD"));
            Assert.InRange(resultado.FechaTimbrado.Value, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(1));
            var cadena = "||1.0|" + resultado.Uuid + "|" + tfd.GetAttribute("FechaTimbrado") + "|" + tfd.GetAttribute("selloCFD") + "|" + resultado.CertificadoSAT + "||";
            Assert.True(_fixture.Servidor.Timbrador.VerificarSelloSAT(cadena, resultado.SelloSAT));
        }

        [Fact]
        public void TimbrarConLaCuentaDePruebasDelPacSF_UsaElServicioDePruebas()
        {
            var resultado = Timbrar("PAC_SF", ServidorPacFixture.Cfdi(folio: "SF-prueba"), "testing@solucionfactible.com", "<TEST_PASSWORD>");
            Assert.Equal(200, resultado.Status);
            Assert.NotNull(_fixture.Servidor.Timbrador.Buscar(resultado.Uuid));
        }

        [Theory]
        [MemberData(nameof(Proveedores))]
        public void Timbrar_DocumentoRechazadoSeReintentaTresVecesYLanzaCFDIException(string proveedor)
        {
            var antes = _fixture.Servidor.Peticiones;
            var error = Assert.Throws<CFDIException>(() => Timbrar(proveedor, ServidorPacFixture.Cfdi(rfcEmisor: "BBB010101BBB")));
            Assert.Equal("Sello no corresponde a emisor.", error.Message);
            // PAC_FD authenticates before each of its four attempts.
            Assert.Equal(proveedor == "PAC_FD" ? 8 : 4, _fixture.Servidor.Peticiones - antes);
            Assert.Equal(proveedor == "PAC_FD" ? 303 : 0, error.NumeroError);
        }

        [Theory]
        [MemberData(nameof(Proveedores))]
        public void Timbrar_CuentaRechazadaLanzaCFDIExceptionConElMensajeDelServidor(string proveedor)
        {
            var error = Assert.Throws<CFDIException>(() => Timbrar(proveedor, ServidorPacFixture.Cfdi(), password: "otra"));
            Assert.Equal("Usuario o contraseña inválidos.", error.Message);
        }

        [Theory]
        [MemberData(nameof(Proveedores))]
        public void Cancelar_MarcaElUuidYUnUuidDesconocidoEsError(string proveedor)
        {
            var uuid = Timbrar(proveedor, ServidorPacFixture.Cfdi(folio: proveedor + "-2")).Uuid;
            Func<string, CFDIResultadoCancelacion> cancelar = u => Crear(proveedor).Cancelar(new CFDITimbradoCancelar
            {
                Usuario = ServidorPacFixture.Usuario, Password = ServidorPacFixture.Password, Uuids = new List<string> { u }, RfcEmisor = "AAA010101AAA",
                DerCertCSD = File.ReadAllBytes(Apoyo.Datos("csd/pruebas.cer")), DerKeyCSD = File.ReadAllBytes(Apoyo.Datos("csd/pruebas.key")), ContrasenaCSD = "12345678a"
            });

            var resultado = cancelar(uuid);
            Assert.Equal(proveedor == "PAC_FD" ? 201 : 200, resultado.Status);
            Assert.NotNull(_fixture.Servidor.Timbrador.Buscar(uuid).FechaCancelacion);

            var error = Assert.Throws<CFDIException>(() => cancelar(Guid.NewGuid().ToString().ToUpperInvariant()));
            Assert.Equal("UUID no encontrado.", error.Message);
        }

        [Theory]
        [MemberData(nameof(Proveedores))]
        public void Disponibles_SonLosContratadosMenosLosTimbrados(string proveedor)
        {
            Timbrar(proveedor, ServidorPacFixture.Cfdi(folio: proveedor + "-3"));
            var timbres = Crear(proveedor).Disponibles(new CFDITimbradoDisponibles { Usuario = ServidorPacFixture.Usuario, Password = ServidorPacFixture.Password, RfcEmisor = "AAA010101AAA" });
            Assert.Equal(1000, timbres.Contratados);
            Assert.Equal(timbres.Contratados - timbres.Usados, timbres.Disponibles);
            Assert.True(timbres.Usados >= 1);
        }

        [Fact]
        public void Disponibles_PacSFConCuentaRechazadaLanzaCFDIException()
        {
            var error = Assert.Throws<CFDIException>(() => new VelleLio.CFDI.PAC_SF.PAC().Disponibles(
                new CFDITimbradoDisponibles { Usuario = ServidorPacFixture.Usuario, Password = "otra", RfcEmisor = "AAA010101AAA" }));
            Assert.Equal("Usuario o contraseña inválidos.", error.Message);
        }

        [Theory]
        [MemberData(nameof(Proveedores))]
        public void ObtenerFechaServidor_EsElRelojDelServidor(string proveedor)
        {
            Assert.InRange(Crear(proveedor).ObtenerFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Theory]
        [MemberData(nameof(Proveedores))]
        public void ObtenerCFDIsTimbrados_FiltraLoTimbradoPorLosParametros(string proveedor)
        {
            var uuid = Timbrar(proveedor, ServidorPacFixture.Cfdi(folio: proveedor + "-4")).Uuid;
            var respuesta = Crear(proveedor).ObtenerCFDIsTimbrados(new CFDIParametrosBuscar
            {
                Usuario = ServidorPacFixture.Usuario, Password = ServidorPacFixture.Password,
                fechaEmisionInicio = DateTime.Now.AddHours(-1), fechaEmisionInicioSpecified = true,
                fechaEmisionFin = DateTime.Now.AddHours(1), fechaEmisionFinSpecified = true,
                uuid = uuid, folio = proveedor + "-4", limit = 10, limitSpecified = true
            });
            var cfdi = Assert.Single(respuesta.cfdis);
            Assert.Equal(uuid, cfdi.uuid);
            Assert.Equal("AAA010101AAA", cfdi.emisorRFC);
            Assert.Equal("XAXX010101000", cfdi.receptorRFC);
            Assert.Equal(116m, cfdi.total);
            Assert.Equal(1, respuesta.cantidad);
        }
    }
}
