/*
 * Exposes accounting operations to COM clients by passing each call on to a single Fachada
 * instance, turning string arguments into decimal and DateTime values with Convert, which parses
 * using the current culture. Polizas and transactions created here are kept in two dictionaries
 * keyed by freshly generated GUID strings. Those strings are handed back to the caller as handles
 * in place of the objects themselves. Calls must come in order: a poliza handle from
 * PolizasAgregarPoliza is needed by PolizasAgregarTransaccion, and its transaction handle is
 * needed by the cheque, comprobante and transferencia methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using QuasaRo.Contabilidad;

namespace QuasaRoVB6
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("QuasaRoVB6.FachadaContabilidad")]
    [Guid("1AD2AD8F-6955-4863-B00A-4A908058386C")]
    public class FachadaContabilidad : IFachadaContabilidad
    {
        /// <summary>
        /// Created once per instance, so every call on this object acts on the same underlying
        /// Fachada.
        /// </summary>
        private readonly QuasaRo.Contabilidad.Fachada _fachada;

        /// <summary>
        /// Maps handle strings returned by PolizasAgregarPoliza to their polizas; created on first
        /// use and never cleared for the object's lifetime.
        /// </summary>
        private Dictionary<string, PolizasPoliza> _lstPolizas;

        /// <summary>
        /// Maps handle strings returned by PolizasAgregarTransaccion to their transactions, which
        /// the cheque, comprobante and transferencia methods look up.
        /// </summary>
        private Dictionary<string, PolizasPolizaTransaccion> _lstTransacciones;

        public FachadaContabilidad()
        {
            _fachada = new QuasaRo.Contabilidad.Fachada();
        }

        [ComVisible(true)]
        public void BalanzaAgregarCuenta(string debe, string haber, string numCta, string saldoFin, string saldoIni)
        {
            // Convert.ToDecimal parses with the current culture, so whether "1,5" or "1.5" is
            // accepted depends on the machine's locale; a null string gives 0 and malformed text
            // throws FormatException back to the COM caller.
            _fachada.BalanzaAgregarCuenta(Convert.ToDecimal(debe), Convert.ToDecimal(haber), numCta,
                Convert.ToDecimal(saldoFin), Convert.ToDecimal(saldoIni));
        }

        [ComVisible(true)]
        public void BalanzaCrear(string rfc, int mes, int anio)
        {
            _fachada.BalanzaCrear(rfc, mes, anio);
        }

        [ComVisible(true)]
        public void BalanzaGuardar(string ruta)
        {
            _fachada.BalanzaGuardar(ruta);
        }

        [ComVisible(true)]
        public void CatalogoDeCuentasAgregarCuenta(string codAgrup, string desc, string natur, int nivel, string numCta, string subCtaDe)
        {
            _fachada.CatalogoDeCuentasAgregarCuenta(codAgrup, desc, natur, nivel, numCta, subCtaDe);
        }

        [ComVisible(true)]
        public void CatalogoDeCuentasCrear(string rfc, int mes, int anio)
        {
            _fachada.CatalogoDeCuentasCrear(rfc, mes, anio);
        }

        [ComVisible(true)]
        public void CatalogoDeCuentasGuardar(string ruta)
        {
            _fachada.CatalogoDeCuentasGuardar(ruta);
        }

        [ComVisible(true)]
        public string PolizasAgregarPoliza(int tipo, string num, string fecha, string concepto)
        {
            if (_lstPolizas == null) _lstPolizas = new Dictionary<string, PolizasPoliza>();

            // Convert.ToDateTime also uses the current culture; a null string yields
            // DateTime.MinValue rather than an error.
            var poliza = _fachada.PolizasAgregarPoliza(tipo, num, Convert.ToDateTime(fecha), concepto);
            // A new GUID per poliza keeps handles distinct even when two polizas share the same
            // num.
            var key = Guid.NewGuid().ToString();
            _lstPolizas.Add(key, poliza);
            return key;
        }

        [ComVisible(true)]
        public string PolizasAgregarTransaccion(string numCta, string concepto, string debe, string haber, string moneda,
            string tipoCamb, string polizaParaAgregarTransaccionId)
        {
            if (_lstTransacciones == null)
                _lstTransacciones = new Dictionary<string, PolizasPolizaTransaccion>();

            // With no polizas stored no handle can match, so the empty string signals "not found"
            // to the caller, as at the null check below.
            if (_lstPolizas == null || _lstPolizas.Count == 0)
                return string.Empty;

            // Keys are unique, so at most one entry matches; FirstOrDefault gives null when the
            // handle is unknown.
            var pol =
                _lstPolizas.Where(it => it.Key == polizaParaAgregarTransaccionId)
                    .Select(it => it.Value)
                    .FirstOrDefault();
            if (pol == null)
                return string.Empty;

            // The looked-up poliza object is passed so the facade receives the exact poliza the
            // caller's handle refers to.
            var transaccion = _fachada.PolizasAgregarTransaccion(numCta, concepto, Convert.ToDecimal(debe),
                Convert.ToDecimal(haber), moneda, Convert.ToDecimal(tipoCamb), pol);
            var key = Guid.NewGuid().ToString();
            _lstTransacciones.Add(key, transaccion);
            return key;
        }

        [ComVisible(true)]
        public void PolizasCrear(string rfc, int mes, int anio)
        {
            _fachada.PolizasCrear(rfc, mes, anio);
        }

        [ComVisible(true)]
        public void PolizasGuardar(string ruta)
        {
            _fachada.PolizasGuardar(ruta);
        }

        [ComVisible(true)]
        public void PolizasTransaccionAgregarCheque(string banco, string benef, string ctaOri, string fecha,
            string monto, string num, string rfc, string transaccionId)
        {
            // No transactions or an unknown handle makes this return silently, so the caller gets
            // no indication that nothing was added.
            if (_lstTransacciones == null || _lstTransacciones.Count == 0)
                return;

            var transaccion =
                _lstTransacciones.Where(it => it.Key == transaccionId)
                    .Select(it => it.Value)
                    .FirstOrDefault();
            if (transaccion == null)
                return;

            // Same culture-dependent conversions as above: fecha through ToDateTime, monto through
            // ToDecimal.
            _fachada.PolizasTransaccionAgregarCheque(banco, benef, ctaOri, Convert.ToDateTime(fecha), Convert.ToDecimal(monto), num,
                rfc, transaccion);
        }

        [ComVisible(true)]
        public void PolizasTransaccionAgregarComprobante(string monto, string rfc, string uuid, string transaccionId)
        {
            if (_lstTransacciones == null || _lstTransacciones.Count == 0)
                return;

            var transaccion =
                _lstTransacciones.Where(it => it.Key == transaccionId)
                    .Select(it => it.Value)
                    .FirstOrDefault();
            if (transaccion == null)
                return;

            _fachada.PolizasTransaccionAgregarComprobante(Convert.ToDecimal(monto), rfc, uuid, transaccion);
        }

        [ComVisible(true)]
        public void PolizasTransaccionAgregarTransferencia(string bancoDest, string bancoOri, string benef, string ctaOri, string ctaDest, string fecha, string monto, string rfc, string transaccionId)
        {
            if (_lstTransacciones == null || _lstTransacciones.Count == 0)
                return;

            var transaccion =
                _lstTransacciones.Where(it => it.Key == transaccionId)
                    .Select(it => it.Value)
                    .FirstOrDefault();
            if (transaccion == null)
                return;

            _fachada.PolizasTransaccionAgregarTransferencia(bancoDest, bancoOri, benef, ctaOri, ctaDest, Convert.ToDateTime(fecha), Convert.ToDecimal(monto), rfc, transaccion);
        }
    }
}
