// Stand-in for the PAC_FD provider's services (stamping with a token, cancellation, balance and search), served by
// Servidor with the SOAP shapes of 004's clients.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ServidorPAC
{
    public class ProveedorFD
    {
        public static readonly XNamespace Timbrado = "http://wstimbrado.facturacfdi.mx/";
        public static readonly XNamespace Cancelacion = "http://cancelacion.facturacfdi.mx/";
        public static readonly XNamespace Consulta = "http://consulta.facturacfdi.mx/";

        private readonly Servidor _servidor;
        private readonly HashSet<string> _tokens = new HashSet<string>();

        public ProveedorFD(Servidor servidor) { _servidor = servidor; }

        public void Registrar()
        {
            _servidor.Operacion(Timbrado + "Autenticar", Autenticar);
            _servidor.Operacion(Timbrado + "Timbrar", Timbrar);
            _servidor.Operacion(Cancelacion + "Cancela", Cancela);
            _servidor.Operacion(Consulta + "ConsultaTransacciones", ConsultaTransacciones);
            _servidor.Operacion(Consulta + "ConsultaCFDI", ConsultaCFDI);
        }

        private XElement Autenticar(XElement op)
        {
            if (!_servidor.CuentaValida(Servidor.Valor(op, "usuario"), Servidor.Valor(op, "password")))
                return Servidor.Respuesta(op.Name, Servidor.Campos(Timbrado, "mensaje", "Usuario o contraseña inválidos."));
            var token = Guid.NewGuid().ToString("N");
            lock (_tokens) _tokens.Add(token);
            return Servidor.Respuesta(op.Name, Servidor.Campos(Timbrado, "token", token));
        }

        private XElement Timbrar(XElement op)
        {
            bool autenticado;
            lock (_tokens) autenticado = _tokens.Contains(Servidor.Valor(op, "token") ?? "");
            if (!autenticado)
                return Servidor.Respuesta(op.Name, Servidor.Campos(Timbrado, "codigo", 401, "mensaje", "Token inválido o vencido."));
            try
            {
                var timbrado = _servidor.Timbrador.Timbrar(Servidor.Valor(op, "cfdi"));
                return Servidor.Respuesta(op.Name, Servidor.Campos(Timbrado, "cfdi", timbrado.Xml, "codigo", 200, "mensaje", "Comprobante timbrado satisfactoriamente"));
            }
            catch (ErrorTimbrado ex)
            {
                return Servidor.Respuesta(op.Name, Servidor.Campos(Timbrado, "codigo", ex.Codigo, "mensaje", ex.Message));
            }
        }

        private XElement Cancela(XElement op)
        {
            var solicitud = Servidor.Hijo(op, "request");
            if (!_servidor.CuentaValida(Servidor.Valor(solicitud, "usuario_servicio"), Servidor.Valor(solicitud, "password_servicio")))
                return Servidor.Respuesta(op.Name, Servidor.Campos(Cancelacion, "mensaje", "Usuario o contraseña inválidos."));
            if (string.IsNullOrEmpty(Servidor.Valor(solicitud, "publickey")) || string.IsNullOrEmpty(Servidor.Valor(solicitud, "privatekey")))
                return Servidor.Respuesta(op.Name, Servidor.Campos(Cancelacion, "mensaje", "Faltan el certificado o la llave del CSD."));
            var rfc = Servidor.Valor(solicitud, "rfc");
            var folios = solicitud.Elements().Where(e => e.Name.LocalName == "folios").Select(e => e.Value).ToList();
            return Servidor.Respuesta(op.Name, folios.Select(uuid =>
            {
                int estatus = _servidor.Timbrador.Cancelar(uuid, rfc);
                return new XElement(Cancelacion + "folios", Servidor.Campos(Cancelacion, "estatusUUID", estatus.ToString(), "mensaje", MensajeCancelacion(estatus), "uuid", uuid));
            }), Servidor.Campos(Cancelacion, "mensaje", "Solicitud de cancelación procesada."));
        }

        public static string MensajeCancelacion(int estatus)
        {
            switch (estatus)
            {
                case 201: return "UUID cancelado.";
                case 202: return "UUID previamente cancelado.";
                case 203: return "UUID no corresponde al emisor.";
                default: return "UUID no encontrado.";
            }
        }

        private XElement ConsultaTransacciones(XElement op)
        {
            var accesos = Servidor.Hijo(op, "accesos");
            if (!_servidor.CuentaValida(Servidor.Valor(accesos, "usuario"), Servidor.Valor(accesos, "password")))
                return Servidor.Respuesta(op.Name, Servidor.Campos(Consulta, "mensaje", "Usuario o contraseña inválidos."));
            return Servidor.Respuesta(op.Name, new XElement(Consulta + "resumenesTransacciones",
                Servidor.Campos(Consulta, "totalContratadas", _servidor.TimbresContratados,
                    "totalDisponibles", _servidor.TimbresContratados - _servidor.Timbrador.Timbrados.Count)));
        }

        private XElement ConsultaCFDI(XElement op)
        {
            var accesos = Servidor.Hijo(op, "accesos");
            if (!_servidor.CuentaValida(Servidor.Valor(accesos, "usuario"), Servidor.Valor(accesos, "password")))
                return Servidor.Respuesta(op.Name, Servidor.Campos(Consulta, "codigoRespuesta", 401, "mensajeRespuesta", "Usuario o contraseña inválidos.", "totalRegistros", 0));
            IEnumerable<Timbrado> encontrados = _servidor.Timbrador.Timbrados;
            var parametros = Servidor.Hijo(op, "parametros");
            foreach (var parametro in parametros == null ? Enumerable.Empty<XElement>() : parametros.Elements())
            {
                var nombre = Servidor.Valor(parametro, "nombreParametro");
                var operador = Servidor.Valor(parametro, "operador");
                var valor = Servidor.Valor(parametro, "valorParametro") ?? "";
                encontrados = encontrados.Where(t => Cumple(Campo(t, nombre), operador, valor)).ToList();
            }
            var lista = encontrados.ToList();
            int limite = int.Parse(Servidor.Valor(op, "limit") ?? "0"), desde = int.Parse(Servidor.Valor(op, "offset") ?? "0");
            var pagina = lista.Skip(desde).Take(limite > 0 ? limite : lista.Count);
            return Servidor.Respuesta(op.Name,
                Servidor.Campos(Consulta, "codigoRespuesta", 200, "mensajeRespuesta", "Consulta exitosa."),
                pagina.Select(t => new XElement(Consulta + "registrosCFDI", Servidor.Campos(Consulta,
                    "UUID", t.Uuid, "fechaEmision", Fecha(t.FechaEmision), "fechaTimbrado", Fecha(t.FechaTimbrado), "folio", t.Folio,
                    "importe", t.Total.ToString(CultureInfo.InvariantCulture), "rfcEmisor", t.RfcEmisor, "rfcReceptor", t.RfcReceptor, "serie", t.Serie))),
                Servidor.Campos(Consulta, "totalRegistros", lista.Count));
        }

        public static string Fecha(DateTime fecha) { return fecha.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture); }

        private static string Campo(Timbrado t, string nombre)
        {
            switch (nombre)
            {
                case "FECHA_EMISION": return Fecha(t.FechaEmision);
                case "UUID": return t.Uuid;
                case "SERIE": return t.Serie;
                case "FOLIO": return t.Folio;
                case "RAZON_SOCIAL": return t.NombreReceptor;
                case "RFC_RECEPTOR": return t.RfcReceptor;
                case "RFC_EMISOR": return t.RfcEmisor;
                default: throw new ArgumentException("Parámetro de búsqueda desconocido: " + nombre);
            }
        }

        private static bool Cumple(string campo, string operador, string valor)
        {
            campo = campo ?? "";
            switch (operador)
            {
                case "=": return campo == valor;
                case ">=": return string.CompareOrdinal(campo, valor) >= 0;
                case "<=": return string.CompareOrdinal(campo, valor) <= 0;
                case "LIKE": return campo.IndexOf(valor.Trim('%'), StringComparison.OrdinalIgnoreCase) >= 0;
                default: throw new ArgumentException("Operador desconocido: " + operador);
            }
        }
    }
}
