// Stand-in for the PAC_SF provider's services (stamping, asynchronous cancellation, server date, balance and
// search), served by Servidor with the SOAP shapes of 005's clients.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ServidorPAC
{
    public class ProveedorSF
    {
        public static readonly XNamespace Timbrado = "http://timbrado.ws.cfdi.solucionfactible.com";
        public static readonly XNamespace TimbradoTipos = "http://timbrado.ws.cfdi.solucionfactible.com/xsd";
        public static readonly XNamespace Cancelacion = "http://ws.cfdi.solucionfactible.com";
        public static readonly XNamespace CancelacionTipos = "http://ws.cfdi.solucionfactible.com/xsd";
        public static readonly XNamespace Utilerias = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com";
        public static readonly XNamespace UtileriasTipos = "http://utilerias.timbrado.ws.cfdi.solucionfactible.com/xsd";

        private readonly Servidor _servidor;

        public ProveedorSF(Servidor servidor) { _servidor = servidor; }

        public void Registrar()
        {
            _servidor.Operacion(Timbrado + "timbrar", Timbrar);
            _servidor.Operacion(Cancelacion + "cancelarAsincrono", CancelarAsincrono);
            _servidor.Operacion(Utilerias + "getFecha", op => Servidor.Respuesta(op.Name, DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)));
            _servidor.Operacion(Utilerias + "getTimbres", GetTimbres);
            _servidor.Operacion(Utilerias + "buscar", Buscar);
        }

        private bool Autenticado(XElement op)
        {
            return _servidor.CuentaValida(Servidor.Valor(op, "usuario"), Servidor.Valor(op, "password"));
        }

        private XElement Timbrar(XElement op)
        {
            if (!Autenticado(op))
                return Servidor.Respuesta(op.Name, Servidor.Campos(TimbradoTipos, "mensaje", "Usuario o contraseña inválidos."),
                    new XElement(TimbradoTipos + "resultados", new XAttribute(Servidor.Xsi + "nil", "true")), Servidor.Campos(TimbradoTipos, "status", 601));
            bool zip = Servidor.Valor(op, "zip") == "true";
            var cfdi = Convert.FromBase64String(Servidor.Valor(op, "cfdi") ?? "");
            XElement resultado;
            try
            {
                var timbrado = _servidor.Timbrador.Timbrar(Encoding.UTF8.GetString(zip ? Descomprimir(cfdi) : cfdi));
                var xml = Encoding.UTF8.GetBytes(timbrado.Xml);
                resultado = new XElement(TimbradoTipos + "resultados", Servidor.Campos(TimbradoTipos,
                    "cadenaOriginal", timbrado.Cadena, "certificadoSAT", _servidor.Timbrador.NoCertificadoSAT,
                    "cfdiTimbrado", Convert.ToBase64String(zip ? Comprimir(xml) : xml), "fechaTimbrado", ProveedorFD.Fecha(timbrado.FechaTimbrado),
                    "mensaje", "Comprobante timbrado satisfactoriamente", "selloSAT", timbrado.SelloSAT, "status", 200,
                    "uuid", timbrado.Uuid, "versionTFD", "1.0"));
            }
            catch (ErrorTimbrado ex)
            {
                resultado = new XElement(TimbradoTipos + "resultados", Servidor.Campos(TimbradoTipos, "mensaje", ex.Message, "status", ex.Codigo));
            }
            return Servidor.Respuesta(op.Name, Servidor.Campos(TimbradoTipos, "mensaje", "OK"), resultado, Servidor.Campos(TimbradoTipos, "status", 200));
        }

        private static byte[] Descomprimir(byte[] zip)
        {
            using (var archivo = new ZipArchive(new MemoryStream(zip)))
            using (var entrada = archivo.Entries.First().Open())
            {
                var salida = new MemoryStream();
                entrada.CopyTo(salida);
                return salida.ToArray();
            }
        }

        private static byte[] Comprimir(byte[] xml)
        {
            var salida = new MemoryStream();
            using (var archivo = new ZipArchive(salida, ZipArchiveMode.Create, true))
            using (var entrada = archivo.CreateEntry("cfdi.xml").Open())
                entrada.Write(xml, 0, xml.Length);
            return salida.ToArray();
        }

        private XElement CancelarAsincrono(XElement op)
        {
            int estatus;
            string mensaje;
            if (!Autenticado(op))
            {
                estatus = 601;
                mensaje = "Usuario o contraseña inválidos.";
            }
            else if (string.IsNullOrEmpty(Servidor.Valor(op, "derCertCSD")) || string.IsNullOrEmpty(Servidor.Valor(op, "derKeyCSD")))
            {
                estatus = 601;
                mensaje = "Faltan el certificado o la llave del CSD.";
            }
            else
            {
                estatus = _servidor.Timbrador.Cancelar(Servidor.Valor(op, "uuid"), Servidor.Valor(op, "rfcEmisor"));
                mensaje = estatus == 202 ? "El folio ya se había cancelado previamente" : ProveedorFD.MensajeCancelacion(estatus);
                estatus = estatus == 201 ? 200 : estatus == 202 ? 701 : estatus;
            }
            return Servidor.Respuesta(op.Name, Servidor.Campos(CancelacionTipos, "mensaje", mensaje, "status", estatus));
        }

        private XElement GetTimbres(XElement op)
        {
            if (!Autenticado(op))
                return Servidor.Respuesta(op.Name, Servidor.Campos(UtileriasTipos, "mensaje", "Usuario o contraseña inválidos.", "status", 500));
            int usados = _servidor.Timbrador.Timbrados.Count;
            return Servidor.Respuesta(op.Name, Servidor.Campos(UtileriasTipos, "contratados", _servidor.TimbresContratados,
                "disponibles", _servidor.TimbresContratados - usados, "mensaje", "OK", "status", 200, "usados", usados));
        }

        private XElement Buscar(XElement op)
        {
            if (!Autenticado(op))
                return Servidor.Respuesta(op.Name, Servidor.Campos(UtileriasTipos, "mensaje", "Usuario o contraseña inválidos.", "status", 500));
            var p = Servidor.Hijo(op, "parametros");
            Func<string, string> valor = nombre => p == null ? null : Servidor.Valor(p, nombre);
            Func<string, DateTime?> fecha = nombre => valor(nombre) == null ? (DateTime?)null : DateTime.Parse(valor(nombre), CultureInfo.InvariantCulture);
            IEnumerable<Timbrado> lista = _servidor.Timbrador.Timbrados;
            if (valor("cancelada") != null) lista = lista.Where(t => (t.FechaCancelacion != null) == (valor("cancelada") == "true"));
            if (valor("emisorRFC") != null) lista = lista.Where(t => t.RfcEmisor == valor("emisorRFC"));
            if (valor("receptorRFC") != null) lista = lista.Where(t => t.RfcReceptor == valor("receptorRFC"));
            if (valor("emisorNombre") != null) lista = lista.Where(t => (t.NombreEmisor ?? "").Contains(valor("emisorNombre")));
            if (valor("receptorNombre") != null) lista = lista.Where(t => (t.NombreReceptor ?? "").Contains(valor("receptorNombre")));
            if (valor("serie") != null) lista = lista.Where(t => t.Serie == valor("serie"));
            if (valor("folio") != null) lista = lista.Where(t => t.Folio == valor("folio"));
            if (valor("uuid") != null) lista = lista.Where(t => string.Equals(t.Uuid, valor("uuid"), StringComparison.OrdinalIgnoreCase));
            if (fecha("fechaEmisionInicio") != null) lista = lista.Where(t => t.FechaEmision >= fecha("fechaEmisionInicio"));
            if (fecha("fechaEmisionFin") != null) lista = lista.Where(t => t.FechaEmision <= fecha("fechaEmisionFin"));
            if (fecha("fechaTimbradoInicio") != null) lista = lista.Where(t => t.FechaTimbrado >= fecha("fechaTimbradoInicio"));
            if (fecha("fechaTimbradoFin") != null) lista = lista.Where(t => t.FechaTimbrado <= fecha("fechaTimbradoFin"));
            var encontrados = lista.ToList();
            int limite = int.Parse(valor("limit") ?? "0"), desde = int.Parse(valor("offset") ?? "0");
            return Servidor.Respuesta(op.Name, Servidor.Campos(UtileriasTipos, "cantidad", encontrados.Count),
                encontrados.Skip(desde).Take(limite > 0 ? limite : encontrados.Count).Select(t => new XElement(UtileriasTipos + "cfdis",
                    Servidor.Campos(UtileriasTipos, "cancelado", t.FechaCancelacion != null ? "true" : "false", "emisorNombre", t.NombreEmisor,
                        "emisorRFC", t.RfcEmisor, "fechaCancelacion", t.FechaCancelacion == null ? null : ProveedorFD.Fecha(t.FechaCancelacion.Value),
                        "fechaEmision", ProveedorFD.Fecha(t.FechaEmision), "fechaTimbrado", ProveedorFD.Fecha(t.FechaTimbrado), "folio", t.Folio,
                        "receptorNombre", t.NombreReceptor, "receptorRFC", t.RfcReceptor, "selloDigital", t.SelloCFD, "selloSAT", t.SelloSAT,
                        "serie", t.Serie, "total", t.Total.ToString(CultureInfo.InvariantCulture), "uuid", t.Uuid))),
                Servidor.Campos(UtileriasTipos, "mensaje", "OK", "status", 200));
        }
    }
}
