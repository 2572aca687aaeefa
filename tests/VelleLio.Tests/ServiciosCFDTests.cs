using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using netDumbster.smtp;
using SuperADMINISTRADOR.Web.Controllers;
using VelleLio.CFD.Core;
using VelleLio.CFDI.Core;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Infraestructure.Data;
using VelleLio.Infraestructure.Services;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// What of the service layer's SQL Server jobs runs without a database. ServiciosCFD's constructor takes the
    /// session's open SQL Server transaction, which cannot be had here, so its members that need no database run on an
    /// instance made without that constructor; the others stop at the database, with the answer the client reads as a
    /// server error.
    /// </summary>
    [Collection("PAC")]
    public class ServiciosCFDTests
    {
        private static string Web { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web.config"); } }

        private static ServiciosCFD SinBaseDeDatos()
        {
            return (ServiciosCFD)FormatterServices.GetUninitializedObject(typeof(ServiciosCFD));
        }

        [Fact]
        public void EnviarCorreoComprobantes_EntregaLosArchivosConElFolioEnElAsunto()
        {
            var xml = CfdTests.Guardar("Ingreso", CfdTests.Datos(), CfdTests.Cfd(new DateTime(2012, 5, 10, 12, 30, 0)));
            var ruta = Path.Combine(Apoyo.CarpetaTemporal(), "A15.xml");
            xml.Save(ruta);
            // netDumbster, the served SMTP server, drops the connection on a message with attachments under Mono, so the
            // document goes as the subject's source (listaArchivos) and not attached.
            using (var smtp = SimpleSmtpServer.Start(45026))
            {
                SinBaseDeDatos().EnviarCorreoComprobantes("facturas@empresa.mx", "127.0.0.1", 45026, false, "", "", new[] { "cliente@correo.mx" },
                    new List<string>(), "EMPRESA DE PRUEBAS", "http://www.distribuidor.example", new List<string> { ruta });

                for (int i = 0; i < 50 && smtp.ReceivedEmailCount == 0; i++) System.Threading.Thread.Sleep(100);
                var correo = smtp.ReceivedEmail.Single();
                Assert.Equal("EMPRESA DE PRUEBAS Factura No. A15", correo.Headers["Subject"]);
                Assert.Equal("cliente@correo.mx", correo.ToAddresses.Single().Address);
            }

            var error = Assert.Throws<VelleLio.Base.Excepciones.VelleLioException>(() => SinBaseDeDatos().EnviarComprobantes("1", "Emitido", "facturas@empresa.mx",
                new[] { "no es correo" }, "EMPRESA", "", "127.0.0.1", 45026, false, "", ""));
            Assert.Equal("El formato de la cuenta de Correo Electrónico no es correo no es válido.", error.Message);
        }

        [Fact]
        public void CuentaDelPacYValidacionEnPapel_SinBaseDeDatos()
        {
            var servicios = SinBaseDeDatos();
            servicios.ObtenerCFDIDisponibles("VelleLio.CFDI.PAC_FD", ServidorPacFixture.Usuario, VelleLio.CFD.Security.EncryptionHelper.Base64Encode(ServidorPacFixture.Password),
                "AAA010101AAA", out long usados, out long disponibles, out long contratados);
            Assert.Equal(contratados - usados, disponibles);
            Assert.InRange(servicios.ObtenerFechaServidorPac("VelleLio.CFDI.PAC_SF"), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            var uuid = new VelleLio.CFDI.PAC_FD.PAC().Timbrar(new CFDITimbrado { Usuario = ServidorPacFixture.Usuario, Password = ServidorPacFixture.Password,
                Cfdi = ServidorPacFixture.Cfdi(folio: "SC-1") }).Uuid;
            var timbrados = servicios.ObtenerCFDIsTimbrados(new CFDIParametrosBuscar { PAC = "VelleLio.CFDI.PAC_FD", Usuario = ServidorPacFixture.Usuario,
                Password = ServidorPacFixture.Password, uuid = uuid, limit = 5, limitSpecified = true, fechaEmisionInicio = DateTime.Now.AddHours(-1),
                fechaEmisionInicioSpecified = true, fechaEmisionFin = DateTime.Now.AddHours(1), fechaEmisionFinSpecified = true });
            Assert.Equal(uuid, Assert.Single(timbrados.cfdis).uuid);

            // CFDValidarPapel sends the printed CFD's data with the placeholder account the code names, which the stand-in refuses.
            var papel = Assert.Throws<VelleLio.CFD.CFDException>(() => servicios.CFDValidarPapel("AAA010101AAA", "A", 15, "12345", 2021, new DateTime(2021, 3, 15), "30001000000300023708"));
            Assert.Contains("Usuario o contraseña inválidos.", papel.Message);
            Assert.Throws<NotImplementedException>(() => servicios.ObtenerDiarioCF(new rptDiarioCFUI()));
        }

        [Fact]
        public void ServiciosBaseDatosYTablaSistema_LoQueCorreSinBaseDeDatos()
        {
            Assert.Null(Apoyo.EnDominioWeb<ComoLosCreaLaWeb>(Web));
        }

        public class ComoLosCreaLaWeb : PruebaAislada
        {
            protected override void Probar()
            {
                var baseDatos = (IServiciosBaseDatos)Spring.Context.Support.ContextRegistry.GetContext().GetObject("ServiciosBaseDatos");
                var archivo = Path.Combine(Apoyo.CarpetaTemporal(), "032021.txt");
                File.WriteAllText(archivo, "|AAA010101AAA|A|15|2021|12345|15/03/2021 10:00:00|116.00|16.00|1|I||||\n");
                Assert.Equal(File.ReadAllText(archivo), baseDatos.LeerArchivo(archivo));
                Assert.Throws<NotImplementedException>(() => baseDatos.ObtenerListaTablasSql(""));
                Assert.ThrowsAny<System.Data.Common.DbException>(() => baseDatos.ObtenerEmpresaSucursalPorIdDocumento("Data Source=127.0.0.1,1;Connect Timeout=2", 7, null));

                var tablas = new ServiciosTablaSistema(new TablaSistemaDAO("Data Source=127.0.0.1,1;Connect Timeout=2"));
                var desconocido = Assert.Throws<ArgumentException>(() => tablas.ImportarCatalogo(5, archivo));
                Assert.StartsWith("No se conoce el catálogo 5.", desconocido.Message);
                Assert.Throws<FileNotFoundException>(() => tablas.ImportarCatalogo(1, archivo + ".no", null, "", true));
                Assert.Throws<InvalidDataException>(() => tablas.CargarContenidoTabla(new TablaSistema { Nombre = "tblArticulos", ContenidoTabla = "" }, EnumTipoAccionImportarTabla.Agregar));

                Assert.Equal("cfdi.rpx", new CFDDAO().obtenerRPXReeimprimir(EnumTipoComprobanteEmitir.CFDI));
                Assert.True(File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Reports/Especiales/Facturas/" + new CFDDAO().obtenerRPXReeimprimir(EnumTipoComprobanteEmitir.CFD)));

                // Without the session's database no transaction exists: the job answers as a server error.
                Assert.Equal("{successServer:false}", new CFDController().ConsultarXML(1).Json);
                Assert.Equal("{successServer:false}", new BitacoraController().ObtenerCatalogosBitacora().Json);
            }
        }
    }
}
