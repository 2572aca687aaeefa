using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace QuasaRo.Contabilidad
{
    /// <summary>
    /// Writes the SAT's electronic accounting XML (version 1.0): the chart of accounts, the trial balance and the
    /// journal entries of a month. Each document is created, filled and saved in turn.
    /// </summary>
    public class Fachada
    {
        private Catalogo _catalogo;
        private Balanza _balanza;
        private Polizas _polizas;

        public void CatalogoDeCuentasCrear(string rfc, int mes, int anio)
        {
            _catalogo = new Catalogo { RFC = CGlobal.GetSafeString(rfc), Mes = Mes(mes), Ano = anio };
        }

        public void CatalogoDeCuentasAgregarCuenta(string codAgrup, string desc, string natur, int nivel, string numCta, string subCtaDe)
        {
            Requiere(_catalogo, "el catálogo de cuentas").Ctas.Add(new CatalogoCtas
            {
                CodAgrup = CGlobal.GetSafeString(codAgrup), NumCta = CGlobal.GetSafeString(numCta), Desc = CGlobal.GetSafeString(desc),
                SubCtaDe = CGlobal.GetSafeString(subCtaDe), Nivel = nivel, Natur = CGlobal.GetSafeString(natur)
            });
        }

        public void CatalogoDeCuentasGuardar(string ruta)
        {
            Requiere(_catalogo, "el catálogo de cuentas").TotalCtas = _catalogo.Ctas.Count;
            Guardar(ruta, _catalogo, "catalogocuentas", Catalogo.Namespace);
        }

        public void BalanzaCrear(string rfc, int mes, int anio)
        {
            _balanza = new Balanza { RFC = CGlobal.GetSafeString(rfc), Mes = Mes(mes), Ano = anio };
        }

        public void BalanzaAgregarCuenta(decimal debe, decimal haber, string numCta, decimal saldoFin, decimal saldoIni)
        {
            Requiere(_balanza, "la balanza de comprobación").Ctas.Add(new BalanzaCtas
            {
                NumCta = CGlobal.GetSafeString(numCta), SaldoIni = saldoIni, Debe = debe, Haber = haber, SaldoFin = saldoFin
            });
        }

        public void BalanzaGuardar(string ruta)
        {
            Requiere(_balanza, "la balanza de comprobación").TotalCtas = _balanza.Ctas.Count;
            Guardar(ruta, _balanza, "BCE", Balanza.Namespace);
        }

        public void PolizasCrear(string rfc, int mes, int anio)
        {
            _polizas = new Polizas { RFC = CGlobal.GetSafeString(rfc), Mes = Mes(mes), Ano = anio };
        }

        /// <summary>tipo: 1 income, 2 expenses, 3 journal.</summary>
        public PolizasPoliza PolizasAgregarPoliza(int tipo, string num, DateTime fecha, string concepto)
        {
            var poliza = new PolizasPoliza { Tipo = tipo, Num = CGlobal.GetSafeString(num), Fecha = fecha, Concepto = CGlobal.GetSafeString(concepto) };
            Requiere(_polizas, "las pólizas").Poliza.Add(poliza);
            return poliza;
        }

        /// <summary>The currency and exchange rate are written only for a transaction in another currency.</summary>
        public PolizasPolizaTransaccion PolizasAgregarTransaccion(string numCta, string concepto, decimal debe, decimal haber, string moneda,
            decimal tipoCamb, PolizasPoliza poliza)
        {
            var transaccion = new PolizasPolizaTransaccion
            {
                NumCta = CGlobal.GetSafeString(numCta), Concepto = CGlobal.GetSafeString(concepto), Debe = debe, Haber = haber,
                Moneda = CGlobal.GetSafeString(moneda), TipCamb = tipoCamb, TipCambSpecified = CGlobal.ComprobarCampo(moneda)
            };
            Requiere(poliza, "la póliza").Transaccion.Add(transaccion);
            return transaccion;
        }

        public void PolizasTransaccionAgregarCheque(string banco, string benef, string ctaOri, DateTime fecha, decimal monto, string num,
            string rfc, PolizasPolizaTransaccion transaccion)
        {
            Requiere(transaccion, "la transacción").Cheque.Add(new PolizasPolizaTransaccionCheque
            {
                Num = CGlobal.GetSafeString(num), Banco = CGlobal.GetSafeString(banco), CtaOri = CGlobal.GetSafeString(ctaOri), Fecha = fecha,
                Monto = monto, Benef = CGlobal.GetSafeString(benef), RFC = CGlobal.GetSafeString(rfc)
            });
        }

        public void PolizasTransaccionAgregarComprobante(decimal monto, string rfc, string uuid, PolizasPolizaTransaccion transaccion)
        {
            Requiere(transaccion, "la transacción").Comprobantes.Add(new PolizasPolizaTransaccionComprobantes
            {
                UUID_CFDI = CGlobal.GetSafeString(uuid), Monto = monto, RFC = CGlobal.GetSafeString(rfc)
            });
        }

        public void PolizasTransaccionAgregarTransferencia(string bancoDest, string bancoOri, string benef, string ctaOri, string ctaDest,
            DateTime fecha, decimal monto, string rfc, PolizasPolizaTransaccion transaccion)
        {
            Requiere(transaccion, "la transacción").Transferencia.Add(new PolizasPolizaTransaccionTransferencia
            {
                CtaOri = CGlobal.GetSafeString(ctaOri), BancoOri = CGlobal.GetSafeString(bancoOri), Monto = monto,
                CtaDest = CGlobal.GetSafeString(ctaDest), BancoDest = CGlobal.GetSafeString(bancoDest), Fecha = fecha,
                Benef = CGlobal.GetSafeString(benef), RFC = CGlobal.GetSafeString(rfc)
            });
        }

        public void PolizasGuardar(string ruta)
        {
            Guardar(ruta, Requiere(_polizas, "las pólizas"), "PLZ", Polizas.Namespace);
        }

        private static string Mes(int mes)
        {
            if (mes < 1 || mes > 12) throw new ArgumentOutOfRangeException("mes", mes, "El mes debe estar entre 1 y 12.");
            return mes.ToString("00", CultureInfo.InvariantCulture);
        }

        private static T Requiere<T>(T documento, string nombre) where T : class
        {
            if (documento == null) throw new InvalidOperationException("No se ha creado " + nombre + ".");
            return documento;
        }

        private static void Guardar(string ruta, object documento, string prefijo, string espacio)
        {
            File.WriteAllText(ruta, SerializadorXml.Serializar(documento, false, prefijo, espacio), new UTF8Encoding(false));
        }
    }
}
