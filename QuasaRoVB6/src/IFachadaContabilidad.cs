/*
 * Declares a second dual COM interface for accounting data in three parallel groups: Balanza,
 * Catálogo de cuentas and Pólizas. Each group has a Crear method taking an rfc plus month and year
 * as ints, Agregar methods that take their data as strings, and a Guardar method taking a path.
 */
#region

using System.Runtime.InteropServices;

#endregion

namespace QuasaRoVB6
{
    /// <summary>
    /// Has its own Guid, and its DispIds 1 to 13 are separate from IFachada's because each dual
    /// interface has its own dispatch space.
    /// </summary>
    [Guid("A4A4B987-7FCE-4A69-813F-F14577F4A2E3")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFachadaContabilidad
    {
        #region Balanza

        [DispId(1)]
        [ComVisible(true)]
        void BalanzaAgregarCuenta(string debe, string haber, string numCta, string saldoFin, string saldoIni);

        [DispId(2)]
        [ComVisible(true)]
        void BalanzaCrear(string rfc, int mes, int anio);

        [ComVisible(true)]
        [DispId(3)]
        void BalanzaGuardar(string ruta);

        #endregion

        #region Catálogo de cuentas

        /// <summary>
        /// nivel is the only int among the account fields; the other five are strings.
        /// </summary>
        [DispId(4)]
        [ComVisible(true)]
        void CatalogoDeCuentasAgregarCuenta(string codAgrup, string desc, string natur,
                                            int nivel, string numCta, string subCtaDe);

        [DispId(5)]
        [ComVisible(true)]
        void CatalogoDeCuentasCrear(string rfc, int mes, int anio);

        [ComVisible(true)]
        [DispId(6)]
        void CatalogoDeCuentasGuardar(string ruta);

        #endregion

        #region Pólizas

        /// <summary>
        /// Returns a string, which by its name matches the polizaParaAgregarTransaccionId argument
        /// of PolizasAgregarTransaccion. That method in turn returns a string matching the
        /// transaccionId that ends each of the three PolizasTransaccionAgregar methods.
        /// </summary>
        [DispId(7)]
        [ComVisible(true)]
        string PolizasAgregarPoliza(int tipo, string num, string fecha, string concepto);

        [ComVisible(true)]
        [DispId(8)]
        string PolizasAgregarTransaccion(string numCta, string concepto, string debe, string haber,
                                         string moneda, string tipoCamb, string polizaParaAgregarTransaccionId);

        [DispId(9)]
        [ComVisible(true)]
        void PolizasCrear(string rfc, int mes, int anio);

        [ComVisible(true)]
        [DispId(10)]
        void PolizasGuardar(string ruta);

        [DispId(11)]
        [ComVisible(true)]
        void PolizasTransaccionAgregarCheque(string banco, string benef, string ctaOri, string fecha,
                                             string monto, string num, string rfc, string transaccionId);

        [DispId(12)]
        [ComVisible(true)]
        void PolizasTransaccionAgregarComprobante(string monto, string rfc, string uuid, string transaccionId);

        [DispId(13)]
        [ComVisible(true)]
        void PolizasTransaccionAgregarTransferencia(string bancoDest, string bancoOri, string benef, string ctaOri,
                                                    string ctaDest, string fecha, string monto, string rfc,
                                                    string transaccionId);

        #endregion
    }
}
