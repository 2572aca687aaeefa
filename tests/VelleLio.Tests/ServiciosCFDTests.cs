using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Ionic.Zip;
using SuperADMINISTRADOR.Web.Controllers;
using VelleLio.Base.ActionFilters;
using VelleLio.Base.Sockets;
using VelleLio.Base.View;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.CFD.Security;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Data;
using VelleLio.Infraestructure.Services;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// The SQL Server stand-in on a port of the tests with a database of its own, the NHibernate file that names it, and
    /// one application domain of the web application (its web.config, with the providers' services on the PAC
    /// stand-in's port and the mail on the tests' SMTP port) where the jobs run as one client's requests.
    /// </summary>
    public class BaseDatosFixture : IDisposable
    {
        public const string BaseDatos = "PruebasCFD";
        public const int Puerto = 45191, PuertoSmtp = 45025;
        private readonly TcpListener _sql;

        public BaseDatosFixture()
        {
            var raiz = AppDomain.CurrentDomain.BaseDirectory;
            _sql = ServidorSQL.Program.Iniciar(Puerto, Apoyo.CarpetaTemporal(), Path.Combine(raiz, "Config", "Esquema.sql"));
            File.WriteAllText(Path.Combine(raiz, "Config", BaseDatos), EncryptionHelper.Base64Encode(
                "<hibernate-configuration xmlns=\"urn:nhibernate-configuration-2.2\"><session-factory>" +
                "<property name=\"connection.driver_class\">NHibernate.Driver.SqlClientDriver</property>" +
                "<property name=\"connection.connection_string\">" + Cadena + "</property>" +
                "<property name=\"dialect\">VelleLio.Base.Data.CustomMsSql2008Dialect, VelleLio.Base</property>" +
                "<property name=\"current_session_context_class\">web</property></session-factory></hibernate-configuration>"));
            var configuracion = Path.Combine(raiz, "web-pruebas.config");
            File.WriteAllText(configuracion, File.ReadAllText(Path.Combine(raiz, "web.config"))
                .Replace("127.0.0.1:8090", "127.0.0.1:45190").Replace("key=\"SMTP.Puerto\" value=\"25\"", "key=\"SMTP.Puerto\" value=\"" + PuertoSmtp + "\"")
                // The validations log in with the tests' account of the PAC stand-in.
                .Replace("usuario@validador.example", ServidorPacFixture.Usuario).Replace("auditor@validacion.example", ServidorPacFixture.Usuario)
                .Replace("&lt;CONTRASENA&gt;", ServidorPacFixture.Password).Replace("&lt;CONTRASENA_AUDITOR&gt;", ServidorPacFixture.Password));
            Directory.CreateDirectory(Path.Combine(raiz, "SesionesActivas"));
            Web = Apoyo.DominioWeb(configuracion);
        }

        public static string Cadena { get { return "Data Source=127.0.0.1," + Puerto + ";Initial Catalog=" + BaseDatos + ";User ID=superadmin;Password=cambiar"; } }

        public AppDomain Web { get; private set; }

        public string Ejecutar<T>() where T : PruebaAislada { return Apoyo.EnDominio<T>(Web); }

        public void Dispose()
        {
            AppDomain.Unload(Web);
            _sql.Stop();
        }
    }

    /// <summary>
    /// A test in the web application's domain: requests of one client, each with its connection data posted first
    /// (Home/ActualizarVariablesSesion) and, for CFD/*, inside SessionPerRequestFilter as MVC runs it.
    /// </summary>
    public abstract class PruebaWeb : PruebaAislada
    {
        private static readonly SessionStateItemCollection Sesion = new SessionStateItemCollection();
        private static int _folio;

        protected static string Raiz { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        /// <summary>Where the client keeps the documents of its database, company and branch (PathSettings).</summary>
        protected static string Almacen { get { return Raiz + "Datos/" + BaseDatosFixture.BaseDatos + "/1/1/Almacen/"; } }

        protected static string Plantilla(string nombre) { return Raiz + "Reports/Especiales/Facturas/" + nombre; }

        /// <summary>A folio no other test of this run uses (the SAT's stand-in approved folios 1 to 100 of serie A).</summary>
        protected static int Folio() { return Interlocked.Increment(ref _folio); }

        protected static string Pedir<T>(Func<T, JsonDataResult> accion, bool transaccion = false) where T : Controller, new()
        {
            var contexto = Apoyo.ContextoConSesion("cliente-pruebas", Sesion);
            new HomeController().ActualizarVariablesSesion("superadmin", "cambiar", "127.0.0.1," + BaseDatosFixture.Puerto, BaseDatosFixture.BaseDatos, "PC-PRUEBAS", "1", "1");
            var controlador = new T();
            controlador.ControllerContext = new ControllerContext(new HttpContextWrapper(contexto), new RouteData(), controlador);
            var filtro = new SessionPerRequestFilter();
            if (transaccion) filtro.OnActionExecuting(null);
            try { return accion(controlador).Json; }
            finally { if (transaccion) filtro.OnResultExecuted(null); }
        }

        protected static string PedirCfd(Func<CFDController, JsonDataResult> accion) { return Pedir(accion, true); }

        protected static DataTable Consultar(string sql, params object[] valores)
        {
            var tabla = new DataTable();
            using (var conexion = new SqlConnection(BaseDatosFixture.Cadena))
            using (var comando = new SqlCommand(sql, conexion))
            {
                for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("@p" + i, valores[i]);
                new SqlDataAdapter(comando).Fill(tabla);
            }
            return tabla;
        }

        protected static DataRow Documento(long idDocumento)
        {
            return Consultar("select * from tblCFD where idDocumento = @p0", idDocumento).Rows.Cast<DataRow>().Single();
        }

        /// <summary>CFD/Guardar as the client posts a one-concept invoice (a CFD 2.2 in serie A with its approval, or a CFDI).</summary>
        protected static string Guardar(int folio, EnumTipoComprobanteEmitir tipo, long idDocumento, string serie = null, DateTime? fecha = null,
            bool noGenerarPDF = false)
        {
            bool cfd = tipo == EnumTipoComprobanteEmitir.CFD;
            return PedirCfd(c => c.Guardar(folio.ToString(), fecha ?? DateTime.Now.AddMinutes(-5), cfd ? 12345 : 0, cfd ? 2021 : 0, "PAGO EN UNA SOLA EXHIBICION",
                100m, 116m, 1, idDocumento, serie ?? (cfd ? "A" : "B"), "", 0m, "", "EFECTIVO",
                "AAA010101AAA", "EMPRESA DE PRUEBAS SA DE CV", "Av. Constitución", "Monterrey", "Nuevo León", "México", "64000", "", "", "", "Monterrey", "", true,
                "", "", "", "", "", "", "", "", "", "",
                "XAXX010101000", "México", "PÚBLICO EN GENERAL", "", "", "", "", "", "", "", "", "",
                Apoyo.Datos("csd/pruebas.cer"), Apoyo.Datos("csd/pruebas.key"), "12345678a", "[[\"IVA\",\"16\",\"16\"]]", "",
                "[[\"1\",\"Artículo de prueba\",\"100\",\"100\",\"3\",\"16\",\"7\",\"\",null,\"\",\"\",\"False\",\"H87\",\"01010101\",\"\",\"PIEZA\",\"9\"]]",
                Plantilla(cfd ? "cfd.rpx" : "cfdi.rpx"), Almacen, "", Plantilla("logotipo.png"), true, "VelleLio.CFDI.PAC_FD", ServidorPacFixture.Usuario,
                EncryptionHelper.Base64Encode(ServidorPacFixture.Password), noGenerarPDF: noGenerarPDF, tipoComprobanteEmitir: tipo, idEmpresa: 1, idSucursal: 1, razones: "ORIGINAL",
                regimenFiscal: "Régimen General de Ley Personas Morales"));
        }

        /// <summary>The stored file of a document (its row's folder and name under the store), with the extension given.</summary>
        protected static string Archivo(DataRow documento, string extension)
        {
            return Almacen + documento["rutaArchivo"].ToString().Replace('\\', '/') + documento["nombreArchivo"] + extension;
        }

        protected const string Exito = "{success: true, message: ''}", ErrorServidor = "{successServer:false}";
    }

    /// <summary>A mail server that keeps what it is sent: enough SMTP for SmtpClient (no extensions, so no TLS or login).</summary>
    public class ServidorCorreo : IDisposable
    {
        private readonly TcpListener _escucha = new TcpListener(IPAddress.Loopback, BaseDatosFixture.PuertoSmtp);
        public readonly List<string> Mensajes = new List<string>();

        public ServidorCorreo()
        {
            _escucha.Start();
            new Thread(() =>
            {
                try
                {
                    using (var cliente = _escucha.AcceptTcpClient())
                    using (var lector = new StreamReader(cliente.GetStream()))
                    using (var escritor = new StreamWriter(cliente.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        escritor.WriteLine("220 pruebas");
                        for (var linea = lector.ReadLine(); linea != null; linea = lector.ReadLine())
                        {
                            if (linea.StartsWith("DATA"))
                            {
                                escritor.WriteLine("354 fin con .");
                                var mensaje = new StringBuilder();
                                for (linea = lector.ReadLine(); linea != "."; linea = lector.ReadLine()) mensaje.AppendLine(linea);
                                lock (Mensajes) Mensajes.Add(mensaje.ToString());
                            }
                            escritor.WriteLine(linea.StartsWith("QUIT") ? "221 adios" : "250 ok");
                            if (linea.StartsWith("QUIT")) break;
                        }
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() { _escucha.Stop(); }
    }

    /// <summary>
    /// The database jobs of the web application (CFD/*, Bitacora/*, TablaSistema/*) through its controllers, services and
    /// DAOs over SqlClient, against the SQL Server stand-in and the PAC stand-in.
    /// </summary>
    [Collection("PAC")]
    public class ServiciosCFDTests
    {
        private readonly BaseDatosFixture _bd;
        private readonly ServidorPacFixture _pac;

        public ServiciosCFDTests(BaseDatosFixture bd, ServidorPacFixture pac) { _bd = bd; _pac = pac; }

        [Fact]
        public void Guardar_UnCfdiTimbradoQuedaEnSusTablasYSusArchivos()
        {
            Assert.Null(_bd.Ejecutar<CfdiGuardado>());
        }

        public class CfdiGuardado : PruebaWeb
        {
            protected override void Probar()
            {
                int folio = Folio();
                Assert.Equal(Exito, Guardar(folio, EnumTipoComprobanteEmitir.CFDI, 1000 + folio));

                var cfdi = Documento(1000 + folio);
                Assert.Equal(36, cfdi["UUID"].ToString().Length);
                Assert.Equal((int)EstatusDoc.Vigente, cfdi["estatus"]);
                Assert.Equal(116m, cfdi["totalImporte"]);
                Assert.Equal(true, cfdi["cfdEnviado"]);
                var xml = Consultar("select documento from [PruebasCFD_XML].dbo.tblCFD_XML where idCFD = @p0", cfdi["id"]).Rows[0][0].ToString();
                Assert.Contains("UUID=\"" + cfdi["UUID"] + "\"", xml);
                // The concept's unit and product id go to its columns.
                var detalle = Consultar("select unidad, noIdentificacion, importe from tblCFDDetalle where idCFD = @p0", cfdi["id"]).Rows[0];
                Assert.Equal(new object[] { "PIEZA", "7", 100m }, detalle.ItemArray);
                Assert.True(File.Exists(Archivo(cfdi, ".xml")));
                Assert.True(File.Exists(Archivo(cfdi, ".pdf")));
                Assert.StartsWith("<cfdi:Comprobante", PedirCfd(c => c.ConsultarXML(1000 + folio)));
            }
        }

        [Fact]
        public void Guardar_UnCfdYaRegistradoNoSeGuardaOtraVez()
        {
            Assert.Null(_bd.Ejecutar<CfdRepetido>());
        }

        public class CfdRepetido : PruebaWeb
        {
            protected override void Probar()
            {
                int folio = Folio();
                Assert.Equal(Exito, Guardar(folio, EnumTipoComprobanteEmitir.CFD, 1000 + folio));
                var cfd = Documento(1000 + folio);
                Assert.Equal(12345L, cfd["noAprobacion"]);
                Assert.Equal("", cfd["UUID"]);

                Assert.Equal(ErrorServidor, Guardar(folio, EnumTipoComprobanteEmitir.CFD, 1000 + folio));
                Assert.Single(Consultar("select id from tblCFD where folio = @p0 and serie = 'A'", folio.ToString()).Rows);
                Assert.Equal(ErrorServidor, PedirCfd(c => c.ConsultarXML(999999))); // an id no document has
            }
        }

        [Fact]
        public void ObtenerComprobantes_UnaPaginaConElTotalYLosIdsDelDocumento()
        {
            Assert.Null(_bd.Ejecutar<Busqueda>());
        }

        public class Busqueda : PruebaWeb
        {
            protected override void Probar()
            {
                int uno = Folio(), dos = Folio();
                Guardar(uno, EnumTipoComprobanteEmitir.CFD, 1000 + uno, "PAG");
                Guardar(dos, EnumTipoComprobanteEmitir.CFD, 1000 + dos, "PAG");

                var pagina = PedirCfd(c => c.ObtenerComprobantes(serie: "PAG", iPageIndex: 1, iPageSize: 1));
                Assert.Contains("\"Folio\":\"" + dos + "\"", pagina);
                Assert.DoesNotContain("\"Folio\":\"" + uno + "\"", pagina);
                Assert.EndsWith("totalCount: 2}", pagina);
                Assert.Equal("{success: true, message: '',id: " + Documento(1000 + uno)["id"] + "}", PedirCfd(c => c.ObtenerIdCFD(1000 + uno)));

                // A printed document (the Preimpreso scheme, which no job of these writes) with its customs data.
                int impreso = Folio();
                Consultar("insert into tblCFD (idDocumento, fecha, serie, folio, tipoComprobante, emisorRFC, receptorRFC, totalImporte, cfdEnviado, rutaArchivo, " +
                    "nombreArchivo, esquema, estatus, aduana, pedimento, fechaPedimento) values (@p0, @p1, 'IMP', @p2, 1, 'AAA010101AAA', 'XAXX010101000', 58, 1, '', 'CBB', " +
                    "2, 3, 'Nuevo Laredo', '12345678', '2021-03-01')", 1000 + impreso, DateTime.Now, impreso.ToString());
                var impresos = PedirCfd(c => c.ObtenerComprobantesPreImpresos(serie: "IMP"));
                Assert.Contains("\"Aduana\":\"NUEVO LAREDO\"", impresos);
                Assert.Contains("\"FechaPedimento\":\"2021-03-01\"", impresos);
                Assert.Contains("\"Pedimento\":\"00000012345678\"", impresos);
                Assert.Equal("[]", PedirCfd(c => c.ObtenerComprobantesPreImpresos(serie: "IMP", estado: false))); // the cancelled ones
            }
        }

        [Fact]
        public void CambiarEstatusYRegenerarPdf_DeUnCfdCancelado()
        {
            Assert.Null(_bd.Ejecutar<CfdCancelado>());
        }

        public class CfdCancelado : PruebaWeb
        {
            protected override void Probar()
            {
                int folio = Folio();
                Guardar(folio, EnumTipoComprobanteEmitir.CFD, 1000 + folio);
                var cfd = Documento(1000 + folio);
                Assert.Equal(Exito, PedirCfd(c => c.CambiarEstatus((long)cfd["id"], EstatusDoc.Cancelado, "Precio equivocado", new DateTime(2026, 1, 2, 3, 4, 5))));
                cfd = Documento(1000 + folio);
                Assert.Equal(new object[] { (int)EstatusDoc.Cancelado, "Precio equivocado", new DateTime(2026, 1, 2, 3, 4, 5) },
                    new[] { cfd["estatus"], cfd["estatusComentario"], cfd["fechaCancelacion"] });
                Assert.Equal("{success: true, message: '',id: " + cfd["id"] + "}", PedirCfd(c => c.ObtenerIdInternoCFD(1000 + folio, "Emitido")));

                File.Delete(Archivo(cfd, ".pdf"));
                Assert.Equal(Exito, PedirCfd(c => c.RegenerarPDF("AAA010101AAA", folio.ToString(), 12345, "A", 2021, "", Plantilla("cfd.rpx"), Plantilla("logotipo.png"), Almacen)));
                Assert.True(File.Exists(Archivo(cfd, ".pdf")));
            }
        }

        [Fact]
        public void Cancelar_UnCfdiSeCancelaEnSuPacYUnoQueElPacRechazaQuedaVigente()
        {
            Assert.Null(_bd.Ejecutar<CfdiCancelado>());
            var uuid = (string)_bd.Web.GetData("uuid");
            Assert.NotNull(_pac.Servidor.Timbrador.Buscar(uuid).FechaCancelacion);
        }

        public class CfdiCancelado : PruebaWeb
        {
            private static string Cancelar(int folio, string passwordPac)
            {
                return PedirCfd(c => c.Cancelar("AAA010101AAA", folio.ToString(), 0, "B", 0, "Error en precio", Plantilla("cfdi.rpx"), Plantilla("logotipo.png"), Almacen,
                    Apoyo.Datos("csd/pruebas.cer"), Apoyo.Datos("csd/pruebas.key"), "12345678a", "VelleLio.CFDI.PAC_FD", ServidorPacFixture.Usuario,
                    EncryptionHelper.Base64Encode(passwordPac)));
            }

            protected override void Probar()
            {
                int folio = Folio();
                Guardar(folio, EnumTipoComprobanteEmitir.CFDI, 1000 + folio);

                Assert.Equal(ErrorServidor, Cancelar(folio, "otra"));
                Assert.Equal((int)EstatusDoc.Vigente, Documento(1000 + folio)["estatus"]);

                Assert.Equal(Exito, Cancelar(folio, ServidorPacFixture.Password));
                var cfdi = Documento(1000 + folio);
                Assert.Equal((int)EstatusDoc.Cancelado, cfdi["estatus"]);
                Assert.NotEqual(DBNull.Value, cfdi["fechaCancelacion"]);
                AppDomain.CurrentDomain.SetData("uuid", cfdi["UUID"]);
            }
        }

        [Fact]
        public void Eliminar_BorraElDocumentoSusRenglonesSuXmlYSusArchivos()
        {
            Assert.Null(_bd.Ejecutar<CfdEliminado>());
        }

        public class CfdEliminado : PruebaWeb
        {
            protected override void Probar()
            {
                int folio = Folio();
                Guardar(folio, EnumTipoComprobanteEmitir.CFD, 1000 + folio);
                var cfd = Documento(1000 + folio);

                Assert.Equal(Exito, PedirCfd(c => c.Eliminar((long)cfd["id"], cfd["rutaArchivo"].ToString(), cfd["nombreArchivo"].ToString())));
                Assert.Empty(Consultar("select id from tblCFD where id = @p0", cfd["id"]).Rows);
                Assert.Empty(Consultar("select idCFD from tblCFDDetalle where idCFD = @p0", cfd["id"]).Rows);
                Assert.Empty(Consultar("select idCFD from PruebasCFD_XML..tblCFD_XML where idCFD = @p0", cfd["id"]).Rows);
                Assert.False(File.Exists(Archivo(cfd, ".xml")));
                Assert.False(File.Exists(Archivo(cfd, ".pdf")));
            }
        }

        [Fact]
        public void RecibirValidarCFD_SeValidaYGuardaUnaVez_YUnXmlRotoNo()
        {
            Assert.Null(_bd.Ejecutar<CfdRecibido>());
        }

        public class CfdRecibido : PruebaWeb
        {
            protected override void Probar()
            {
                int folio = Folio();
                Guardar(folio, EnumTipoComprobanteEmitir.CFD, 1000 + folio);
                var xml = File.ReadAllText(Archivo(Documento(1000 + folio), ".xml"));

                Assert.Equal("{success: true, message: 'Posicion de CFD en archivo: 1\\nEstructuraValida:Si\\nSerieFolioValido:Si\\nFechaCertificadoValida:Si\\n" +
                    "CertificadoValido:Si\\nCadenaOriginalValida:Si\\n\\n'}", PedirCfd(c => c.RecibirValidarCFD(xml, Almacen)));
                var recibido = Consultar("select * from tblCFD where folio = @p0 and serie = 'A' and cfdEnviado = 0", folio.ToString()).Rows.Cast<DataRow>().Single();
                Assert.Equal((int)EstatusDoc.Vigente, recibido["estatus"]);
                Assert.StartsWith("Recibidos", recibido["rutaArchivo"].ToString());
                Assert.True(File.Exists(Archivo(recibido, ".xml")));
                Assert.Contains("\"Folio\":\"" + folio + "\"", PedirCfd(c => c.CFDConsultaRecibidos("Vigente", 0, 100)));

                Assert.Contains("Ya se habia registrado el CFD anteriormente.", PedirCfd(c => c.RecibirValidarCFD(xml, Almacen)));
                Assert.Contains("No se pudo procesar el archivo.", PedirCfd(c => c.RecibirValidarCFD("<Comprobante folio=\"1\"", Almacen)));
                Assert.Single(Consultar("select id from tblCFD where folio = @p0 and serie = 'A' and cfdEnviado = 0", folio.ToString()).Rows);

                // A fault below the root (an attribute the schema lacks on a Concepto) fails the structure too.
                int otro = Folio();
                Guardar(otro, EnumTipoComprobanteEmitir.CFD, 1000 + otro);
                var alterado = File.ReadAllText(Archivo(Documento(1000 + otro), ".xml")).Replace(" cantidad=\"", " extra=\"1\" cantidad=\"");
                Assert.Contains("EstructuraValida:No", PedirCfd(c => c.RecibirValidarCFD(alterado, Almacen)));
            }
        }

        [Fact]
        public void ValidarComprobanteYEnPapel_AnteElServicioDeValidacion()
        {
            Assert.Null(_bd.Ejecutar<Validados>());
        }

        public class Validados : PruebaWeb
        {
            protected override void Probar()
            {
                int folio = Folio();
                Guardar(folio, EnumTipoComprobanteEmitir.CFD, 1000 + folio);
                var id = Documento(1000 + folio)["id"].ToString();

                var resultado = PedirCfd(c => c.ValidarComprobante(id));
                Assert.Contains("\"Status\":\"OK\"", resultado);
                Assert.Equal((int)EstatusDoc.Aprobado, Documento(1000 + folio)["estatus"]);

                Assert.Contains("La Serie y el Folio se encuentran registrados en los controles del SAT.|true",
                    PedirCfd(c => c.CFDValidarPapel("AAA010101AAA", "A", folio, "12345", 2021, new DateTime(2021, 3, 15), "30001000000300023708")));
            }
        }

        [Fact]
        public void ReporteMensual_TotalesTablaArchivoConElAnexoYEliminacion()
        {
            Assert.Null(_bd.Ejecutar<ReporteMensual>());
        }

        public class ReporteMensual : PruebaWeb
        {
            protected override void Probar()
            {
                // March 2021 holds only these two documents.
                int vigente = Folio(), cancelado = Folio();
                Guardar(vigente, EnumTipoComprobanteEmitir.CFD, 1000 + vigente, "M", new DateTime(2021, 3, 10, 9, 0, 0));
                Guardar(cancelado, EnumTipoComprobanteEmitir.CFD, 1000 + cancelado, "M", new DateTime(2021, 3, 11, 9, 0, 0));
                PedirCfd(c => c.CambiarEstatus((long)Documento(1000 + cancelado)["id"], EstatusDoc.Cancelado, ""));

                Assert.Equal("{\"success\":true,\"totales\":\"1|116.00|16.00|1|116.00|16.00\",\"errores\":[],\"importeSinIVA\":0}",
                    PedirCfd(c => c.ObtenerTotalesReporteMensualCFD("AAA010101AAA", 2021, 3, 1, true)));
                Assert.Equal("{success: true, message: '',existen: true}", PedirCfd(c => c.ExistenComprobantesInsertadosCFD("AAA010101AAA", 2021, 3, 1)));
                var tabla = PedirCfd(c => c.ObtenerComprobantesTablaReporteMensualCFD("AAA010101AAA", 2021, 3, 1));
                Assert.Contains("\"folioComprobanteFiscal\":" + vigente + ",", tabla);
                Assert.Contains("\"estadoComprobante\":false", tabla);

                // The previous report the client attaches (CFD/AnexarArchivo keeps it in the session).
                var anterior = "|XAXX010101000|Z|1|202112345|01/03/2021 10:00:00|58.00|8.00|1|I||||\r\n";
                HttpContext.Current.Session["file_anexar"] = new PostedFile { FileName = "anterior.txt", FileFisic = new MemoryStream(Encoding.UTF8.GetBytes(anterior)) };
                var exportado = PedirCfd(c => c.ExportarComprobantes(2021, 3, "AAA010101AAA", 1, 1));
                Assert.Contains("\"resultado\":[\"1AAA010101AAA032021NoConservar.zip\"]", exportado);
                Assert.Contains("\"registrosAdicionado\":2", exportado);
                string[] lineas;
                using (var zip = ZipFile.Read(Raiz + "Datos/" + BaseDatosFixture.BaseDatos + "/1/ReporteMensual/1AAA010101AAA032021NoConservar.zip"))
                using (var lector = new StreamReader(zip["1AAA010101AAA032021.txt"].OpenReader()))
                    lineas = lector.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(anterior.TrimEnd(), lineas[0]);
                Assert.Equal("|XAXX010101000|M|" + vigente + "|202112345|10/03/2021 09:00:00|116.00|16.00|1|I||||", lineas.Single(l => l.Contains("|M|" + vigente + "|")));
                Assert.Contains(lineas, l => l.Contains("|M|" + cancelado + "|") && l.Contains("|0|I|"));

                Assert.Equal(Exito, PedirCfd(c => c.EliminarComprobantesReporteMensualCFD("AAA010101AAA", 2021, 3, 1)));
                Assert.Equal("{success: true, message: '',existen: false}", PedirCfd(c => c.ExistenComprobantesInsertadosCFD("AAA010101AAA", 2021, 3, 1)));

                // A document in another currency: its total and its tax in pesos.
                Consultar("update tblCFD set tipoCambio = 20 where idDocumento = @p0", 1000 + vigente);
                HttpContext.Current.Session["file_anexar"] = null;
                Assert.Contains("\"totales\":\"1|116.00|16.00|1|2320.00|320.00\"", PedirCfd(c => c.ObtenerTotalesReporteMensualCFD("AAA010101AAA", 2021, 3, 1)));
            }
        }

        [Fact]
        public void ZipYCorreo_DeLosComprobantesQueLaBusquedaEncontro()
        {
            Assert.Null(_bd.Ejecutar<ZipYCorreo>());
        }

        public class ZipYCorreo : PruebaWeb
        {
            protected override void Probar()
            {
                int folio = Folio();
                Guardar(folio, EnumTipoComprobanteEmitir.CFDI, 1000 + folio, "Z");
                var cfdi = Documento(1000 + folio);
                PedirCfd(c => c.ObtenerComprobantes(serie: "Z")); // the list the zip and the mail take the documents from

                var zip = PedirCfd(c => c.ObtenerZipComprobantes(cfdi["id"].ToString(), EnumTipoBusquedaComprobante.Emitido, EnumTipoArchivo.PDF_XML));
                using (var archivo = ZipFile.Read(Raiz + Regex.Match(zip, "CFD/Temp/[^']+").Value))
                    Assert.Equal(new[] { cfdi["nombreArchivo"] + ".PDF", cfdi["nombreArchivo"] + ".XML" }, archivo.EntryFileNames.OrderBy(n => n));

                using (var correo = new ServidorCorreo())
                {
                    Assert.Equal(Exito, PedirCfd(c => c.EnviarComprobantes(cfdi["id"].ToString(), "Emitido", "cliente@correo.mx", "EMPRESA DE PRUEBAS")));
                    for (int i = 0; i < 50 && correo.Mensajes.Count == 0; i++) Thread.Sleep(100);
                    var mensaje = correo.Mensajes.Single();
                    Assert.Contains("Subject: EMPRESA DE PRUEBAS Factura No. Z" + folio, mensaje);
                    Assert.Contains("Comprobantes_Emitidos_", mensaje); // the zip attached
                }
            }
        }

        [Fact]
        public void ObtenerZipComprobantes_DibujaElPdfDeUnCfdGuardadoSinPdf()
        {
            Assert.Null(_bd.Ejecutar<ZipSinPdf>());
        }

        public class ZipSinPdf : PruebaWeb
        {
            protected override void Probar()
            {
                int folio = Folio();
                Guardar(folio, EnumTipoComprobanteEmitir.CFD, 1000 + folio, "SP", noGenerarPDF: true);
                var cfd = Documento(1000 + folio);
                Assert.False(File.Exists(Archivo(cfd, ".pdf")));
                PedirCfd(c => c.ObtenerComprobantes(serie: "SP"));

                var zip = PedirCfd(c => c.ObtenerZipComprobantes(cfd["id"].ToString(), EnumTipoBusquedaComprobante.Emitido, EnumTipoArchivo.PDF));
                using (var archivo = ZipFile.Read(Raiz + Regex.Match(zip, "CFD/Temp/[^']+").Value))
                using (var pdf = new MemoryStream())
                {
                    archivo[cfd["nombreArchivo"] + ".PDF"].Extract(pdf);
                    Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf.ToArray(), 0, 4));
                }
            }
        }

        [Fact]
        public void CuentaDelPac_TimbresFechaYBusqueda()
        {
            Assert.Null(_bd.Ejecutar<CuentaDelPac>());
        }

        public class CuentaDelPac : PruebaWeb
        {
            protected override void Probar()
            {
                var password = EncryptionHelper.Base64Encode(ServidorPacFixture.Password);
                Assert.Matches("^\\{success: true, message: '',usados: [0-9]+, disponibles: [0-9]+, contratados: 1000\\}$",
                    PedirCfd(c => c.ObtenerCFDIDisponibles("VelleLio.CFDI.PAC_FD", ServidorPacFixture.Usuario, password, "AAA010101AAA")));
                Assert.Contains("message: '" + DateTime.Now.ToString("yyyy-MM-dd"), PedirCfd(c => c.ObtenerFechaServidorPac("VelleLio.CFDI.PAC_SF")));

                int folio = Folio();
                Guardar(folio, EnumTipoComprobanteEmitir.CFDI, 1000 + folio, "T");
                var uuid = Documento(1000 + folio)["UUID"].ToString();
                var timbrados = PedirCfd(c => c.ObtenerCFDIsTimbrados("VelleLio.CFDI.PAC_FD", ServidorPacFixture.Usuario, ServidorPacFixture.Password,
                    DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), uuid));
                Assert.Contains("\"uuid\":\"" + uuid + "\"", timbrados);
            }
        }

        [Fact]
        public void Bitacora_SeGrabaYSeFiltra()
        {
            Assert.Null(_bd.Ejecutar<Bitacora>());
        }

        public class Bitacora : PruebaWeb
        {
            protected override void Probar()
            {
                var catalogo = "Cat" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Assert.Equal(Exito, Pedir<BitacoraController>(bitacora => bitacora.GrabarBitacora(1, "Empresa Uno", 1, "Matriz", 3, "Ana", catalogo, EnumTipoMovimiento.Alta, "Alta")));
                Assert.Equal(Exito, Pedir<BitacoraController>(bitacora => bitacora.GrabarBitacora(2, "Otra", 1, "Centro", 4, "Luis", catalogo, EnumTipoMovimiento.Baja, "Baja")));

                Assert.Contains("{\"Nombre\":\"" + catalogo + "\"}", Pedir<BitacoraController>(bitacora => bitacora.ObtenerCatalogosBitacora()));
                var hoy = DateTime.Today.ToString("dd/MM/yyyy");
                var todos = Pedir<BitacoraController>(bitacora => bitacora.ObtenerListaBitacora(hoy, hoy, catalogo: catalogo));
                Assert.True(todos.IndexOf("\"NombreEmpresa\":\"Empresa Uno\"") < todos.IndexOf("\"NombreEmpresa\":\"Otra\""), todos);
                var baja = Pedir<BitacoraController>(bitacora => bitacora.ObtenerListaBitacora(hoy, hoy, catalogo: catalogo, tipoMovimiento: EnumTipoMovimiento.Baja));
                Assert.Contains("\"NombreUsuario\":\"Luis\"", baja);
                Assert.DoesNotContain("\"NombreUsuario\":\"Ana\"", baja);
                Assert.DoesNotContain("\"NombreUsuario\":\"Luis\"", Pedir<BitacoraController>(bitacora => bitacora.ObtenerListaBitacora(hoy, hoy, usuario: "Ana", catalogo: catalogo)));
                Assert.Equal("[]", Pedir<BitacoraController>(bitacora => bitacora.ObtenerListaBitacora("01/01/2020", "02/01/2020", catalogo: catalogo)));
            }
        }

        [Fact]
        public void TablaSistema_TablasImportacionConSuAvanceYExportacion()
        {
            Assert.Null(_bd.Ejecutar<Tablas>());
        }

        public class Tablas : PruebaWeb
        {
            protected override void Probar()
            {
                Assert.Contains("{\"ConstraintName\":\"PK_tblCFD\",\"ContenidoTabla\":null,\"Id\":0,\"Nombre\":\"tblCFD\"}", Pedir<TablaSistemaController>(tablas => tablas.BuscarTablas()));

                // The import as TablaSistema/ImportarCatalogo runs it, with its progress on an import socket server.
                var csv = Path.Combine(Apoyo.CarpetaTemporal(), "articulos.csv");
                File.WriteAllText(csv, "clave,nombre,costo,manejoSerie\nA1,Tornillo,1.5,False\nA2,\"Tuerca, 1/2\",0.75,True\n");
                var socket = new SocketImportacionCatalogo { Puerto = 45105, Direccion = IPAddress.Loopback };
                socket.StartSocketServer();
                Thread.Sleep(300);
                using (var cliente = new TcpClient("127.0.0.1", 45105))
                {
                    Thread.Sleep(300);
                    var servicios = new ServiciosTablaSistema(new TablaSistemaDAO(BaseDatosFixture.Cadena));
                    servicios.ImportarCatalogo(1, csv, socket);
                    Assert.Equal("2", servicios.Registros);
                    Assert.Equal("", servicios.ErrorLog);
                    var avance = new byte[4096];
                    cliente.ReceiveTimeout = 5000;
                    var texto = Encoding.UTF8.GetString(avance, 0, cliente.GetStream().Read(avance, 0, avance.Length));
                    Assert.Contains("\"Message\":\"Registros anteriores eliminados.\"", texto);
                }

                var tabla = Pedir<TablaSistemaController>(tablas => tablas.ObtenerArchivoTabla("tblArticulos|tblMonedas", "0"));
                using (var zip = ZipFile.Read(Raiz + Regex.Match(tabla, "CFD/Temp/[^']+").Value))
                {
                    Assert.Equal(new[] { "tblArticulos.csv", "tblMonedas.csv" }, zip.EntryFileNames.OrderBy(n => n));
                    using (var lector = new StreamReader(zip["tblArticulos.csv"].OpenReader()))
                        Assert.Contains(",A1,Tornillo,,", lector.ReadToEnd());
                }
                var respuesta = Pedir<TablaSistemaController>(tablas => tablas.ObtenerArchivoTabla("tblArticulos", "1", 1));
                using (var zip = ZipFile.Read(Raiz + Regex.Match(respuesta, "CFD/Temp/[^']+").Value))
                using (var lector = new StreamReader(zip["tblArticulos.csv"].OpenReader()))
                {
                    var lineas = lector.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    Assert.StartsWith("\uFEFFclave,nombre,nombreCorto,", lineas[0]);
                    Assert.StartsWith("A2,\"Tuerca, 1/2\",,", lineas[2]);
                }

                // A supplier's e-mail comes from its own contacts, not from those of the customer of its id.
                Consultar("insert into tblDirecciones (genePais) values ('52'); insert into tblTiposPersonasSAT (clave) values ('M'); insert into tblFormasPago (clave) values ('CONTADO');" +
                    " insert into tblMetodosPago (clave) values ('01'); insert into tblMonedas (clave) values ('MXN'); insert into tblTiposProveedores (clave) values ('NAC'); insert into tblGrupos (clave) values ('G1');" +
                    " insert into tblProveedores (Clave, Nombre, idDireccion, idTiposPersonasSAT, idFormaPago, idMetodoPago, idMoneda, idTipoProveedor, idGrupo) values ('P1', 'Proveedor Uno'," +
                    " (select max(Id) from tblDirecciones), (select max(Id) from tblTiposPersonasSAT), (select max(id) from tblFormasPago), (select max(id) from tblMetodosPago), (select max(id) from tblMonedas)," +
                    " (select max(id) from tblTiposProveedores), (select max(id) from tblGrupos)); insert into tblContactos (correo) values ('cliente@pruebas.example');" +
                    " insert into tblContactosClientes (idContacto, idCliente) values ((select max(id) from tblContactos), (select max(id) from tblProveedores));" +
                    " insert into tblContactos (correo) values ('proveedor@pruebas.example');" +
                    " insert into tblContactosProveedores (idContacto, idProveedor) values ((select max(id) from tblContactos), (select max(id) from tblProveedores));");
                var proveedores = Pedir<TablaSistemaController>(tablas => tablas.ObtenerArchivoTabla("tblProveedores", "1", 3));
                using (var zip = ZipFile.Read(Raiz + Regex.Match(proveedores, "CFD/Temp/[^']+").Value))
                using (var lector = new StreamReader(zip["tblProveedores.csv"].OpenReader()))
                    Assert.Contains("P1,M,,,Proveedor Uno,,,52,,,,,,,,,,,,proveedor@pruebas.example,CONTADO,01,,MXN,NAC,G1", lector.ReadToEnd());

                // A CSV with a column the table lacks, and a catalogue there is none of.
                File.WriteAllText(csv, "clave,color\nA3,rojo\n");
                var error = Assert.Throws<InvalidDataException>(() => new ServiciosTablaSistema(new TablaSistemaDAO(BaseDatosFixture.Cadena)).ImportarCatalogo(1, csv, null, "", true));
                Assert.Equal("La tabla tblArticulos no tiene las columnas color.", error.Message);
                Assert.Throws<ArgumentException>(() => new ServiciosTablaSistema(new TablaSistemaDAO(BaseDatosFixture.Cadena)).ImportarCatalogo(5, csv));
                Assert.Equal(2, Consultar("select count(*) from tblArticulos").Rows[0][0]);
            }
        }
    }
}
