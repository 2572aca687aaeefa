using System;
using System.Xml.Serialization;

namespace QuasaRo.Addendas.Renmeno
{
    // The nodes of the Renmeno addenda (namespace http://recepcionfe.cliente.example/cfd/addenda/v1) that Factura.cs
    // names: the delivery, the lines, the discount, the subtotal, the taxes and the total, each written as attributes.

    [Serializable]
    [XmlType(Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public enum FacturaTipoDocumento
    {
        Factura,
        NotaCredito,
        NotaCargo
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public enum FacturaMonedaTipoMoneda
    {
        MXN,
        USD,
        EUR
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaEntrega
    {
        [XmlAttribute] public string PlantaEntrega { get; set; }
        [XmlAttribute] public string Calle { get; set; }
        [XmlAttribute] public string NoExterior { get; set; }
        [XmlAttribute] public string NoInterior { get; set; }
        [XmlAttribute] public string CodigoPostal { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaDetalle
    {
        [XmlAttribute] public string NoLineaArticulo { get; set; }
        [XmlAttribute] public string CodigoArticulo { get; set; }
        [XmlAttribute] public string Descripcion { get; set; }
        [XmlAttribute] public string Unidad { get; set; }
        [XmlAttribute] public decimal Cantidad { get; set; }
        [XmlAttribute] public decimal PrecioSinIva { get; set; }
        [XmlAttribute] public decimal PrecioConIva { get; set; }
        [XmlIgnore] public bool PrecioConIvaSpecified { get; set; }
        [XmlAttribute] public decimal ImporteSinIva { get; set; }
        [XmlAttribute] public decimal ImporteConIva { get; set; }
        [XmlIgnore] public bool ImporteConIvaSpecified { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaDescuentos
    {
        [XmlAttribute] public FacturaDescuentosTipo Tipo { get; set; }
        [XmlAttribute] public string Descripcion { get; set; }
        [XmlAttribute] public decimal Importe { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public enum FacturaDescuentosTipo
    {
        Comercial,
        Financiero
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaSubtotal
    {
        [XmlAttribute] public decimal Importe { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaTraslado
    {
        [XmlAttribute] public string Tipo { get; set; }
        [XmlAttribute] public decimal Tasa { get; set; }
        [XmlAttribute] public decimal Importe { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaRetencion
    {
        [XmlAttribute] public string Tipo { get; set; }
        [XmlAttribute] public decimal Tasa { get; set; }
        [XmlAttribute] public decimal Importe { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://recepcionfe.cliente.example/cfd/addenda/v1")]
    public class FacturaTotal
    {
        [XmlAttribute] public decimal Importe { get; set; }
    }
}
