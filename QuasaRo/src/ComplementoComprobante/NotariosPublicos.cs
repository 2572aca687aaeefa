using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuasaRo.ComplementoComprobante
{
    /// <summary>Notaries' complement (notariospublicos 1.0, namespace http://www.sat.gob.mx/notariospublicos).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    [XmlRoot(Namespace = NotariosPublicos.Namespace, IsNullable = false)]
    public class NotariosPublicos
    {
        public const string Namespace = "http://www.sat.gob.mx/notariospublicos";

        [XmlArrayItem("DescInmueble", IsNullable = false)]
        public List<NotariosPublicosDescInmueble> DescInmuebles { get; set; } = new List<NotariosPublicosDescInmueble>();
        public NotariosPublicosDatosOperacion DatosOperacion { get; set; }
        public NotariosPublicosDatosNotario DatosNotario { get; set; }
        public NotariosPublicosDatosEnajenante DatosEnajenante { get; set; }
        public NotariosPublicosDatosAdquiriente DatosAdquiriente { get; set; }
        [XmlAttribute] public string Version { get; set; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "notariospublicos", Namespace);
        }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDescInmueble
    {
        [XmlAttribute] public string TipoInmueble { get; set; }
        [XmlAttribute] public string Calle { get; set; }
        [XmlAttribute] public string NoExterior { get; set; }
        [XmlAttribute] public string NoInterior { get; set; }
        [XmlAttribute] public string Colonia { get; set; }
        [XmlAttribute] public string Localidad { get; set; }
        [XmlAttribute] public string Referencia { get; set; }
        [XmlAttribute] public string Municipio { get; set; }
        [XmlAttribute] public string Estado { get; set; }
        [XmlAttribute] public string Pais { get; set; }
        [XmlAttribute] public string CodigoPostal { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosOperacion
    {
        [XmlAttribute] public int NumInstrumentoNotarial { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime FechaInstNotarial { get; set; }
        [XmlAttribute] public decimal MontoOperacion { get; set; }
        [XmlAttribute] public decimal Subtotal { get; set; }
        [XmlAttribute] public decimal IVA { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosNotario
    {
        [XmlAttribute] public string CURP { get; set; }
        [XmlAttribute] public int NumNotaria { get; set; }
        [XmlAttribute] public string EntidadFederativa { get; set; }
        [XmlAttribute] public string Adscripcion { get; set; }
    }

    /// <summary>The seller: one person (DatosUnEnajenante) or co-owners (DatosEnajenantesCopSC).</summary>
    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosEnajenante
    {
        [XmlElement("DatosEnajenantesCopSC", typeof(NotariosPublicosDatosEnajenanteDatosEnajenantesCopSC))]
        [XmlElement("DatosUnEnajenante", typeof(NotariosPublicosDatosEnajenanteDatosUnEnajenante))]
        public object Item { get; set; }
        [XmlAttribute] public NotariosPublicosDatosEnajenanteCoproSocConyugalE CoproSocConyugalE { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public enum NotariosPublicosDatosEnajenanteCoproSocConyugalE { Si, No }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosEnajenanteDatosUnEnajenante
    {
        [XmlAttribute] public string Nombre { get; set; }
        [XmlAttribute] public string ApellidoPaterno { get; set; }
        [XmlAttribute] public string ApellidoMaterno { get; set; }
        [XmlAttribute] public string RFC { get; set; }
        [XmlAttribute] public string CURP { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosEnajenanteDatosEnajenantesCopSC
    {
        [XmlElement("DatosEnajenanteCopSC")]
        public List<NotariosPublicosDatosEnajenanteDatosEnajenantesCopSCDatosEnajenanteCopSC> DatosEnajenanteCopSC { get; set; } =
            new List<NotariosPublicosDatosEnajenanteDatosEnajenantesCopSCDatosEnajenanteCopSC>();
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosEnajenanteDatosEnajenantesCopSCDatosEnajenanteCopSC
    {
        [XmlAttribute] public string Nombre { get; set; }
        [XmlAttribute] public string ApellidoPaterno { get; set; }
        [XmlAttribute] public string ApellidoMaterno { get; set; }
        [XmlAttribute] public string RFC { get; set; }
        [XmlAttribute] public string CURP { get; set; }
        [XmlAttribute] public decimal Porcentaje { get; set; }
    }

    /// <summary>The buyer: one person (DatosUnAdquiriente) or co-owners (DatosAdquirientesCopSC).</summary>
    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosAdquiriente
    {
        [XmlElement("DatosAdquirientesCopSC", typeof(NotariosPublicosDatosAdquirienteDatosAdquirientesCopSC))]
        [XmlElement("DatosUnAdquiriente", typeof(NotariosPublicosDatosAdquirienteDatosUnAdquiriente))]
        public object Item { get; set; }
        [XmlAttribute] public NotariosPublicosDatosAdquirienteCoproSocConyugalE CoproSocConyugalE { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public enum NotariosPublicosDatosAdquirienteCoproSocConyugalE { Si, No }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosAdquirienteDatosUnAdquiriente
    {
        [XmlAttribute] public string Nombre { get; set; }
        [XmlAttribute] public string ApellidoPaterno { get; set; }
        [XmlAttribute] public string ApellidoMaterno { get; set; }
        [XmlAttribute] public string RFC { get; set; }
        [XmlAttribute] public string CURP { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosAdquirienteDatosAdquirientesCopSC
    {
        [XmlElement("DatosAdquirienteCopSC")]
        public List<NotariosPublicosDatosAdquirienteDatosAdquirientesCopSCDatosAdquirienteCopSC> DatosAdquirienteCopSC { get; set; } =
            new List<NotariosPublicosDatosAdquirienteDatosAdquirientesCopSCDatosAdquirienteCopSC>();
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = NotariosPublicos.Namespace)]
    public class NotariosPublicosDatosAdquirienteDatosAdquirientesCopSCDatosAdquirienteCopSC
    {
        [XmlAttribute] public string Nombre { get; set; }
        [XmlAttribute] public string ApellidoPaterno { get; set; }
        [XmlAttribute] public string ApellidoMaterno { get; set; }
        [XmlAttribute] public string RFC { get; set; }
        [XmlAttribute] public string CURP { get; set; }
        [XmlAttribute] public decimal Porcentaje { get; set; }
    }
}
