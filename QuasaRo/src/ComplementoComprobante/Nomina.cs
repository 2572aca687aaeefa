using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuasaRo.ComplementoComprobante
{
    /// <summary>Payroll complement (Nomina 1.1, namespace http://www.sat.gob.mx/nomina).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Nomina.Namespace)]
    [XmlRoot(Namespace = Nomina.Namespace, IsNullable = false)]
    public class Nomina
    {
        public const string Namespace = "http://www.sat.gob.mx/nomina";

        public NominaPercepciones Percepciones { get; set; }
        public NominaDeducciones Deducciones { get; set; }
        [XmlArrayItem("Incapacidad", IsNullable = false)] public List<NominaIncapacidad> Incapacidades { get; set; }
        [XmlArrayItem("HorasExtra", IsNullable = false)] public List<NominaHorasExtra> HorasExtras { get; set; }

        [XmlAttribute] public string Version { get; set; }
        [XmlAttribute] public string RegistroPatronal { get; set; }
        [XmlAttribute] public string NumEmpleado { get; set; }
        [XmlAttribute] public string CURP { get; set; }
        [XmlAttribute] public int TipoRegimen { get; set; }
        [XmlAttribute] public string NumSeguridadSocial { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime FechaPago { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime FechaInicialPago { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime FechaFinalPago { get; set; }
        [XmlAttribute] public decimal NumDiasPagados { get; set; }
        [XmlAttribute] public string Departamento { get; set; }
        [XmlAttribute] public string CLABE { get; set; }
        [XmlAttribute] public string Banco { get; set; }
        [XmlIgnore] public bool BancoSpecified { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime FechaInicioRelLaboral { get; set; }
        [XmlIgnore] public bool FechaInicioRelLaboralSpecified { get; set; }
        [XmlAttribute] public int Antiguedad { get; set; }
        [XmlIgnore] public bool AntiguedadSpecified { get; set; }
        [XmlAttribute] public string Puesto { get; set; }
        [XmlAttribute] public string TipoContrato { get; set; }
        [XmlAttribute] public string TipoJornada { get; set; }
        [XmlAttribute] public string PeriodicidadPago { get; set; }
        [XmlAttribute] public decimal SalarioBaseCotApor { get; set; }
        [XmlIgnore] public bool SalarioBaseCotAporSpecified { get; set; }
        [XmlAttribute] public int RiesgoPuesto { get; set; }
        [XmlIgnore] public bool RiesgoPuestoSpecified { get; set; }
        [XmlAttribute] public decimal SalarioDiarioIntegrado { get; set; }
        [XmlIgnore] public bool SalarioDiarioIntegradoSpecified { get; set; }

        public bool ShouldSerializeIncapacidades() { return Incapacidades != null && Incapacidades.Count > 0; }
        public bool ShouldSerializeHorasExtras() { return HorasExtras != null && HorasExtras.Count > 0; }

        public virtual string Serialize()
        {
            return SerializadorXml.Serializar(this, false, "nomina", Namespace);
        }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = Nomina.Namespace)]
    public class NominaPercepciones
    {
        [XmlElement("Percepcion")] public List<NominaPercepcionesPercepcion> Percepcion { get; set; } = new List<NominaPercepcionesPercepcion>();
        [XmlAttribute] public decimal TotalGravado { get; set; }
        [XmlAttribute] public decimal TotalExento { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = Nomina.Namespace)]
    public class NominaPercepcionesPercepcion
    {
        [XmlAttribute] public string TipoPercepcion { get; set; }
        [XmlAttribute] public string Clave { get; set; }
        [XmlAttribute] public string Concepto { get; set; }
        [XmlAttribute] public decimal ImporteGravado { get; set; }
        [XmlAttribute] public decimal ImporteExento { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = Nomina.Namespace)]
    public class NominaDeducciones
    {
        [XmlElement("Deduccion")] public List<NominaDeduccionesDeduccion> Deduccion { get; set; } = new List<NominaDeduccionesDeduccion>();
        [XmlAttribute] public decimal TotalGravado { get; set; }
        [XmlAttribute] public decimal TotalExento { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = Nomina.Namespace)]
    public class NominaDeduccionesDeduccion
    {
        [XmlAttribute] public string TipoDeduccion { get; set; }
        [XmlAttribute] public string Clave { get; set; }
        [XmlAttribute] public string Concepto { get; set; }
        [XmlAttribute] public decimal ImporteGravado { get; set; }
        [XmlAttribute] public decimal ImporteExento { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = Nomina.Namespace)]
    public class NominaIncapacidad
    {
        [XmlAttribute] public decimal DiasIncapacidad { get; set; }
        [XmlAttribute] public int TipoIncapacidad { get; set; }
        [XmlAttribute] public decimal Descuento { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = Nomina.Namespace)]
    public class NominaHorasExtra
    {
        [XmlAttribute] public int Dias { get; set; }
        [XmlAttribute] public NominaHorasExtraTipoHoras TipoHoras { get; set; }
        [XmlAttribute] public int HorasExtra { get; set; }
        [XmlAttribute] public decimal ImportePagado { get; set; }
    }

    [Serializable] [XmlType(AnonymousType = true, Namespace = Nomina.Namespace)]
    public enum NominaHorasExtraTipoHoras { Dobles, Triples }
}
