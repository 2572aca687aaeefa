/*
 * Collects a comprobante's taxes in four lists: federal retenciones and traslados, and their local
 * counterparts. The totals and per-tax getters are computed from these lists on every read rather
 * than stored, so assigning a list is all a caller needs to do. A null list yields 0. Totals add
 * up every Importe, while the IVA, IEPS and ISR getters return the value of the last matching
 * entry instead of a sum. The local tasa getters return the last entry's rate with no tax-type
 * check.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace VelleLio.CFD.Core
{
    /// <summary>
    /// Implementación de los Impuestos para los distintos CFDIs
    /// </summary>
    public class Impuesto
    {
        /// <summary>
        /// Both the setter and the getter write this field; the getter overwrites it with a fresh
        /// sum on each read, so a value set from outside is never returned.
        /// </summary>
        private decimal _totalImpuestosRetenidos;
        /// <summary>
        /// Each list may stay null; every getter checks for null before iterating and then reports
        /// 0.
        /// </summary>
        private IList<ImpuestoRetencion> _retenciones;
        /// <summary>
        /// The local lists are read only by TasaImpRetLoc, TasaImpTrasLoc, ImporteRetenidoLocal and
        /// ImporteTrasladoLocal; the federal totals ignore them.
        /// </summary>
        private IList<ImpuestoRetencionLocal> _retencionesLocales;
        private IList<ImpuestoTrasladadoLocal> _trasladosLocales;
        private decimal _totalImpuestosTrasladados;
        /// <summary>
        /// Traslados feeds TotalImpuestosTrasladados and the four IVA and IEPS getters; changing
        /// the list contents changes their next results, with no notification.
        /// </summary>
        private IList<ImpuestoTraslado> _traslados;

        /// <summary>
        /// Total de impuestos Retenidos
        /// </summary>
        public decimal TotalImpuestosRetenidos
        {
            get 
            {
                // The field is reset before summing so repeated reads do not accumulate; for
                // example, retenciones of 10.00 and 16.00 yield 26.00 on every read.
                _totalImpuestosRetenidos = 0; 
                // With no list assigned, the total is 0.
                if (_retenciones != null)
                {
                    foreach (ImpuestoRetencion objImpuestoRetencion in _retenciones)
                    {
                        _totalImpuestosRetenidos += objImpuestoRetencion.Importe;
                    }
                }
                return _totalImpuestosRetenidos;
            }
            set { _totalImpuestosRetenidos = value; }
        }
       
        /// <summary>
        /// Retenciones
        /// </summary>
        public IList<ImpuestoRetencion> Retenciones
        {
            // Returns the list instance held, so a caller that adds items after assignment changes
            // later totals.
            get { return _retenciones; }
            set { _retenciones = value; }
        }

        /// <summary>
        /// Total impuestos Trasladados
        /// </summary>
        public decimal TotalImpuestosTrasladados
        {
            get 
            {
                // This follows the same recompute-on-read pattern: traslados of 160.00 IVA and
                // 8.00 IEPS return 168.00, and any assigned value is discarded at the next read.
                _totalImpuestosTrasladados = 0; 
                if (_traslados != null)
                {
                    foreach (ImpuestoTraslado objImpuestoTraslado in _traslados)
                    {
                        _totalImpuestosTrasladados += objImpuestoTraslado.Importe;
                    }
                }
                return _totalImpuestosTrasladados; 
            }
            set { _totalImpuestosTrasladados = value; }
        }

        /// <summary>
        /// Traslados
        /// </summary>
        public IList<ImpuestoTraslado> Traslados
        {
            get { return _traslados; }
            set { _traslados = value; }
        }

        /// <summary>
        /// RetencionesLocales
        /// </summary>
        public IList<ImpuestoRetencionLocal> RetencionesLocales
        {
            get { return _retencionesLocales; }
            set { _retencionesLocales = value; }
        }

        /// <summary>
        /// TrasladosLocales
        /// </summary>
        public IList<ImpuestoTrasladadoLocal> TrasladosLocales
        {
            get { return _trasladosLocales; }
            set { _trasladosLocales = value; }
        }

        /// <summary>
        /// Importe del Impuesto Trasladado IVA
        /// </summary>
        public decimal ImporteTrasladoIva
        {
            get
            {
                decimal _dcImporteTrasladoIva = 0;
                if (_traslados != null)
                {
                    foreach (ImpuestoTraslado objImpuestoTraslado in _traslados)
                    {
                        if (objImpuestoTraslado.Impuesto == TipoImpuestoTraslado.IVA)
                        {
                            // This is an assignment, not an addition: with two IVA traslados, say
                            // 100.00 then 60.00, the getter returns 60.00, the last one in list
                            // order.
                            _dcImporteTrasladoIva = objImpuestoTraslado.Importe;
                        }
                    }
                }
                return _dcImporteTrasladoIva;
            }
        }

        /// <summary>
        /// Tasa del Impuesto Trasladado IVA
        /// </summary>
        public decimal TasaTrasladoIva
        {
            get
            {
                decimal _dcTasaTrasladoIva = 0;
                if (_traslados != null)
                {
                    foreach (ImpuestoTraslado objImpuestoTraslado in _traslados)
                    {
                        if (objImpuestoTraslado.Impuesto == TipoImpuestoTraslado.IVA)
                        {
                            // Returns the Tasa of the last IVA traslado; with no IVA entry, the
                            // result is 0 even if other traslados exist.
                            _dcTasaTrasladoIva = objImpuestoTraslado.Tasa;
                        }
                    }
                }
                return _dcTasaTrasladoIva;
            }
        }

        /// <summary>
        /// Importe del Impuesto Trasladado IEPS
        /// </summary>
        public decimal ImporteTrasladoIeps
        {
            get
            {
                decimal _dcImporteTrasladoIeps = 0;
                if (_traslados != null)
                {
                    foreach (ImpuestoTraslado objImpuestoTraslado in _traslados)
                    {
                        if (objImpuestoTraslado.Impuesto == TipoImpuestoTraslado.IEPS)
                        {
                            // As with IVA, only the last IEPS entry's importe is kept; an empty or
                            // IEPS-free list gives 0.
                            _dcImporteTrasladoIeps = objImpuestoTraslado.Importe;
                        }
                    }
                }
                return _dcImporteTrasladoIeps;
            }
        }

        /// <summary>
        /// Tasa del Impuesto Trasladado IEPS
        /// </summary>
        public decimal TasaTrasladoIeps
        {
            get
            {
                decimal _dcTasaTrasladoIeps = 0;
                if (_traslados != null)
                {
                    foreach (ImpuestoTraslado objImpuestoTraslado in _traslados)
                    {
                        if (objImpuestoTraslado.Impuesto == TipoImpuestoTraslado.IEPS)
                        {
                            // The last IEPS entry's rate wins; for example, IEPS entries at 0.08
                            // then 0.265 return 0.265.
                            _dcTasaTrasladoIeps = objImpuestoTraslado.Tasa;
                        }
                    }
                }
                return _dcTasaTrasladoIeps;
            }
        }

        /// <summary>
        /// Tasa del impuesto Local Retenido
        /// </summary>
        public decimal TasaImpRetLoc
        {
            get
            {
                //Variable para guardar la tasa de Impuestos Locales Retenidos
                decimal _dcTasaImpRetenido = 0;
                if (_retencionesLocales != null)
                {
                    //Ciclo foreach para recorrer cada Impuesto Local de Retención
                    foreach (ImpuestoRetencionLocal objImpuestoRetencion in _retencionesLocales)
                    {
                        // There is no tax-type filter: the rate of whichever local retención comes
                        // last is returned, so entries at 0.02 then 0.05 give 0.05.
                        _dcTasaImpRetenido = objImpuestoRetencion.Tasa;
                    }
                }
                //Se retorna en el Get de la Propiedad.
                return _dcTasaImpRetenido;
            }
        }

        /// <summary>
        /// Tasa del impuesto Local Trasladado
        /// </summary>
        public decimal TasaImpTrasLoc
        {
            get
            {
                //Variable para guardar la tasa de Impuestos Locales Trasladados
                decimal _dcImpTrasladado = 0;
                if (_trasladosLocales != null)
                {
                    //Ciclo foreach para recorrer cada Impuesto Local de Traslado
                    foreach (ImpuestoTrasladadoLocal objImpuestoTraslado in _trasladosLocales)
                    {
                        // This is likewise unfiltered; the last local traslado's Tasa is returned,
                        // or 0 when the list is null or empty.
                        _dcImpTrasladado = objImpuestoTraslado.Tasa;
                    }
                }
                //Se retorna en el Get de la Propiedad.
                return _dcImpTrasladado;
            }
        }

        /// <summary>
        /// Importe del Impuesto Retenido IVA
        /// </summary>
        public decimal ImporteRetenidoIva
        {
            get
            {
                decimal _dcImporteRetenidoIva = 0;
                if (_retenciones != null)
                {
                    foreach (ImpuestoRetencion objImpuestoRetencion in _retenciones)
                    {
                        if (objImpuestoRetencion.Impuesto == TipoImpuestoRetencion.IVA)
                        {
                            // Only the final IVA retención in the list survives the loop; ISR
                            // entries are skipped.
                            _dcImporteRetenidoIva = objImpuestoRetencion.Importe;
                        }
                    }
                }
                return _dcImporteRetenidoIva;
            }
        }

        /// <summary>
        /// Importe del Impuesto Retenido ISR
        /// </summary>
        public decimal ImporteRetenidoIsr
        {
            get
            {
                decimal _dcImporteRetenidoIsr = 0;
                if (_retenciones != null)
                {
                    foreach (ImpuestoRetencion objImpuestoRetencion in _retenciones)
                    {
                        if (objImpuestoRetencion.Impuesto == TipoImpuestoRetencion.ISR)
                        {
                            // The same last-match rule applies to ISR: retentions of 50.00 then
                            // 30.00 ISR return 30.00.
                            _dcImporteRetenidoIsr = objImpuestoRetencion.Importe;
                        }
                    }
                }
                return _dcImporteRetenidoIsr;
            }
        }

        /// <summary>
        /// Importe del Impuesto Retenido Local
        /// </summary>
        public decimal ImporteRetenidoLocal
        {
            get
            {
                decimal _dcImporteRetenidoLocal = 0;
                if (_retencionesLocales != null)
                {
                    foreach (ImpuestoRetencionLocal objImpuestoRetencionLocal in _retencionesLocales)
                    {
                        // Local retenciones are summed, not overwritten: 5.00 and 3.00 give 8.00,
                        // unlike the federal per-tax getters.
                        _dcImporteRetenidoLocal += objImpuestoRetencionLocal.Importe;
                    }
                }
                return _dcImporteRetenidoLocal;
            }
        }

        /// <summary>
        /// Importe del Impuesto Trasladado Local
        /// </summary>
        public decimal ImporteTrasladoLocal
        {
            get
            {
                decimal _dcImporteTrasladoLocal = 0;
                if (_trasladosLocales != null)
                {
                    foreach (ImpuestoTrasladadoLocal objImpuestoTrasladadoLocal in _trasladosLocales)
                    {
                        // Summed across all local traslados in list order; a null list returns 0.
                        _dcImporteTrasladoLocal += objImpuestoTrasladadoLocal.Importe;
                    }
                }
                return _dcImporteTrasladoLocal;
            }
        }

        /// <summary>
        /// Constructor de Clase
        /// </summary>
        public Impuesto()
        { 
        }
    }
}
