/*
 * Builds one Renmeno addenda invoice in memory through a series of numbered steps and turns it
 * into an XML element. Renmeno_P001_Factura creates the shared Factura object. The later steps
 * fill its nodes, either replacing a single node or appending to a list. GetNodoAddenda then
 * serializes the current state through Factura.Serialize and parses the text back into an
 * XmlDocument. Steps after the first may run in any order, since the serializer's Order attributes
 * fix the element order in the output.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace QuasaRo.Addendas.Renmeno
{
    /// <summary>
    /// Not thread-safe: every method reads or replaces the same _factura instance without locking.
    /// </summary>
    public class Fachada
    {
        #region Configuración
        /// <summary>
        /// Holds the invoice being built. Every step after Renmeno_P001_Factura does nothing until
        /// that step has run, and it does so silently.
        /// </summary>
        private Factura _factura;

        /// <summary>
        ///     Generar nodo de addenda a éste punto
        /// </summary>
        public void Renmeno_P001_Factura(
            FacturaTipoDocumento tipoDocumento,
            string folio,
            DateTime fecha,
            string ordenCompra,
            string referencia1,
            string referencia2)
        {
            // Each call starts a fresh invoice, so all details, taxes and other nodes added before
            // a repeated call are discarded.
            var factura = new Factura();

            #region Nodo: Factura

            factura.Version = 1;

            factura.TipoDocumento = tipoDocumento;

            {
                factura.Folio = CGlobal.GetSafeString(folio);
            }

            // Fecha is serialized with DataType="date", so only the date part reaches the XML and
            // any time of day is dropped.
            factura.Fecha = fecha;

            {
                factura.OrdenCompra = CGlobal.GetSafeString(ordenCompra);
            }

            {
                factura.Referencia1 = CGlobal.GetSafeString(referencia1);
            }

            {
                factura.Referencia2 = CGlobal.GetSafeString(referencia2);
            }

            #region Nodo: Descuentos

            // The Factura constructor creates an empty discount node. Setting it to null keeps the
            // element out of the XML unless Renmeno_P008_Descuento is called.
            factura.Descuentos = null;

            #endregion

            #region Nodo: Traslados

            // A null list is left out of the XML entirely, whereas the constructor's empty list
            // would still produce an empty Traslados element.
            factura.Traslados = null;

            #endregion

            #region Nodo: Retenciones

            factura.Retenciones = null;

            #endregion

            #endregion

            // Moneda, Proveedor, Entrega, Subtotal, Total and Detalles keep the non-null objects
            // from the Factura constructor, so they are still written even when their step is
            // never called.
            _factura = factura;
        }

        public void Renmeno_P002_Moneda(
            FacturaMonedaTipoMoneda tipoMoneda,
            decimal tipoCambio,
            string importeConLetra)
        {
            #region No hay Factura

            // Calls made before Renmeno_P001_Factura are ignored without any error.
            if (_factura == null)
            {
                return;
            }

            #endregion

            #region Nodo: Moneda

            var moneda = new FacturaMoneda();

            {
                moneda.ImporteConLetra = CGlobal.GetSafeString(importeConLetra);
            }

            moneda.TipoMoneda = tipoMoneda;

            // TipoCambio is a value type and always holds a number, so the TipoCambioSpecified
            // flag alone decides whether the XmlSerializer writes the attribute.
            moneda.TipoCambio = tipoCambio;

            // Only a positive rate is emitted. For example, 17.25 is written, while 0 or -1 leaves
            // the flag false and omits the TipoCambio attribute.
            if (tipoCambio > 0)
            {
                moneda.TipoCambioSpecified = true;
            }

            #endregion

            // Calling this step again replaces the previous currency node rather than merging with
            // it.
            _factura.Moneda = moneda;
        }

        public void Renmeno_P003_Proveedor(
            string codigoProveedor)
        {
            #region No hay Factura

            if (_factura == null)
            {
                return;
            }

            #endregion

            #region Nodo: Proveedor

            var proveedor = new FacturaProveedor();

            {
                proveedor.Codigo = CGlobal.GetSafeString(codigoProveedor);
            }

            #endregion

            _factura.Proveedor = proveedor;
        }

        public void Renmeno_P004_FacturaEntrega(
            string calle,
            string codigoPostal,
            string noExterior,
            string noInterior,
            string plantaEntrega)
        {
            #region No hay Factura

            if (_factura == null)
            {
                return;
            }

            #endregion

            #region Nodo: Entrega

            var entrega = new FacturaEntrega();

            {
                entrega.Calle = CGlobal.GetSafeString(calle);
            }

            {
                entrega.CodigoPostal = CGlobal.GetSafeString(codigoPostal);
            }

            {
                entrega.NoExterior = CGlobal.GetSafeString(noExterior);
            }

            {
                entrega.NoInterior = CGlobal.GetSafeString(noInterior);
            }

            {
                entrega.PlantaEntrega = CGlobal.GetSafeString(plantaEntrega);
            }

            #endregion

            _factura.Entrega = entrega;
        }

        /// <summary>
        /// Each call appends one Detalle, and the lines appear in the XML in call order. Nothing
        /// checks noLineaArticulo for duplicates.
        /// </summary>
        public void Renmeno_P005_Detalle_Agregar(
            decimal cantidad,
            string codigoArticulo,
            string descripcion,
            decimal importeConIva,
            decimal importeSinIva,
            string noLineaArticulo,
            decimal precioConIva,
            decimal precioSinIva,
            string unidad)
        {
            #region No hay Factura

            if (_factura == null)
            {
                return;
            }

            #endregion

            // Renmeno_P001_Factura leaves the constructor's list in place, so this only creates a
            // list if Detalles was set to null from outside.
            if (_factura.Detalles == null)
            {
                _factura.Detalles = new List<FacturaDetalle>();
            }

            #region Nodo: Detalle

            var detalle = new FacturaDetalle();

            detalle.Cantidad = cantidad;

            {
                detalle.CodigoArticulo = CGlobal.GetSafeString(codigoArticulo);
            }

            {
                detalle.Descripcion = CGlobal.GetSafeString(descripcion);
            }

            detalle.ImporteConIva = importeConIva;

            // Any nonzero amount sets the flag, including negative ones, unlike the tipoCambio > 0
            // test in Renmeno_P002_Moneda. A zero amount leaves it unset.
            if (importeConIva != 0)
            {
                detalle.ImporteConIvaSpecified = true;
            }

            // ImporteSinIva and PrecioSinIva have no Specified flag here and are assigned
            // unconditionally, zero included.
            detalle.ImporteSinIva = importeSinIva;

            {
                detalle.NoLineaArticulo = CGlobal.GetSafeString(noLineaArticulo);
            }

            detalle.PrecioConIva = precioConIva;

            if (precioConIva != 0)
            {
                detalle.PrecioConIvaSpecified = true;
            }

            detalle.PrecioSinIva = precioSinIva;

            {
                detalle.Unidad = CGlobal.GetSafeString(unidad);
            }

            #endregion

            _factura.Detalles.Add(detalle);
        }

        public void Renmeno_P006_SubTotal(
            decimal importe)
        {
            #region No hay Factura

            if (_factura == null)
            {
                return;
            }

            #endregion

            #region Nodo: Subtotal

            var subtotal = new FacturaSubtotal();

            subtotal.Importe = importe;

            #endregion

            // Only one subtotal is held, and a later call overwrites the earlier one.
            _factura.Subtotal = subtotal;
        }

        public void Renmeno_P007_Total(
            decimal importe)
        {
            #region No hay Factura

            if (_factura == null)
            {
                return;
            }

            #endregion

            #region Nodo: Total

            var total = new FacturaTotal();

            total.Importe = importe;

            #endregion

            // The total is stored as given. It is not checked against the subtotal, discounts or
            // taxes.
            _factura.Total = total;
        }

        public void Renmeno_P008_Descuento(
            string descripcion,
            decimal importe,
            FacturaDescuentosTipo tipo)
        {
            #region No hay Factura

            if (_factura == null)
            {
                return;
            }

            #endregion

            #region Nodo: Descuentos

            // Descuentos is a single node, not a list, so only the discount from the last call is
            // kept.
            var descuentos = new FacturaDescuentos();

            {
                descuentos.Descripcion = CGlobal.GetSafeString(descripcion);
            }

            descuentos.Importe = importe;

            descuentos.Tipo = tipo;

            #endregion

            // This replaces the null set by Renmeno_P001_Factura, which makes the Descuentos
            // element appear in the serialized output.
            _factura.Descuentos = descuentos;
        }

        public void Renmeno_P009_Traslados_Agregar(
            decimal importe,
            decimal tasa,
            string tipo)
        {
            #region No hay Factura

            if (_factura == null)
            {
                return;
            }

            #endregion

            if (_factura.Traslados == null)
            {
                // Renmeno_P001_Factura sets this list to null, so the first transferred tax added
                // creates it.
                _factura.Traslados = new List<FacturaTraslado>();
            }

            #region Nodo:Iva

            var iva = new FacturaTraslado();

            // Importe and Tasa are stored as given, and no check ties the amount to the rate.
            iva.Importe = importe;

            iva.Tasa = tasa;

            {
                iva.Tipo = CGlobal.GetSafeString(tipo);
            }

            #endregion

            _factura.Traslados.Add(iva);
        }

        public void Renmeno_P010_Retenciones_Agregar(
            decimal importe,
            decimal tasa,
            string tipo)
        {
            #region No hay Factura

            if (_factura == null)
            {
                return;
            }

            #endregion

            // This null check lets any number of withheld taxes accumulate in call order on the
            // same invoice.
            if (_factura.Retenciones == null)
            {
                // Renmeno_P001_Factura sets this list to null, so the first withheld tax added
                // creates it.
                _factura.Retenciones = new List<FacturaRetencion>();
            }

            #region Nodo: Iva

            var iva = new FacturaRetencion();

            iva.Importe = importe;

            iva.Tasa = tasa;

            {
                iva.Tipo = CGlobal.GetSafeString(tipo);
            }

            #endregion

            _factura.Retenciones.Add(iva);
        }

        /// <summary>
        /// Returns null when no invoice has been started. Otherwise each call serializes the
        /// current state again, so calls made in between are reflected.
        /// </summary>
        public XmlElement GetNodoAddenda()
        {
            if (_factura == null)
            {
                return null;
            }

            // A new XmlDocument is created on every call. The returned element belongs to that
            // document and must be imported, for example with ImportNode, before it can be
            // appended into another document.
            var xdoc = new XmlDocument();
            // The serialized text includes the XML declaration and the xsi and renmeno prefixes,
            // and InnerXml parses it into a new document.
            xdoc.InnerXml = _factura.Serialize();
            // The root is the Factura element in the addenda namespace, which also carries the
            // xsi:schemaLocation attribute from XsiSchemaLocation.
            return xdoc.DocumentElement;
        }

        #endregion
    }
}
