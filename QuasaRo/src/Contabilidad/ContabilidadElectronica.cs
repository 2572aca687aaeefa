using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuasaRo.Contabilidad
{
    /// <summary>Chart of accounts (Catalogo 1.0 of the SAT's electronic accounting).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Catalogo.Namespace)]
    [XmlRoot(Namespace = Catalogo.Namespace, IsNullable = false)]
    public class Catalogo
    {
        public const string Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_0/CatalogoCuentas";

        [XmlElement("Ctas")] public List<CatalogoCtas> Ctas { get; set; } = new List<CatalogoCtas>();
        [XmlAttribute] public string Version { get; set; } = "1.0";
        [XmlAttribute] public string RFC { get; set; }
        [XmlAttribute] public int TotalCtas { get; set; }
        [XmlAttribute] public string Mes { get; set; }
        [XmlAttribute] public int Ano { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Catalogo.Namespace)]
    public class CatalogoCtas
    {
        [XmlAttribute] public string CodAgrup { get; set; }
        [XmlAttribute] public string NumCta { get; set; }
        [XmlAttribute] public string Desc { get; set; }
        [XmlAttribute] public string SubCtaDe { get; set; }
        [XmlAttribute] public int Nivel { get; set; }
        [XmlAttribute] public string Natur { get; set; }
    }

    /// <summary>Trial balance (Balanza 1.0 of the SAT's electronic accounting).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Balanza.Namespace)]
    [XmlRoot(Namespace = Balanza.Namespace, IsNullable = false)]
    public class Balanza
    {
        public const string Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_0/BalanzaComprobacion";

        [XmlElement("Ctas")] public List<BalanzaCtas> Ctas { get; set; } = new List<BalanzaCtas>();
        [XmlAttribute] public string Version { get; set; } = "1.0";
        [XmlAttribute] public string RFC { get; set; }
        [XmlAttribute] public int TotalCtas { get; set; }
        [XmlAttribute] public string Mes { get; set; }
        [XmlAttribute] public int Ano { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Balanza.Namespace)]
    public class BalanzaCtas
    {
        [XmlAttribute] public string NumCta { get; set; }
        [XmlAttribute] public decimal SaldoIni { get; set; }
        [XmlAttribute] public decimal Debe { get; set; }
        [XmlAttribute] public decimal Haber { get; set; }
        [XmlAttribute] public decimal SaldoFin { get; set; }
    }

    /// <summary>Journal entries of a month (Polizas 1.0 of the SAT's electronic accounting).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Polizas.Namespace)]
    [XmlRoot(Namespace = Polizas.Namespace, IsNullable = false)]
    public class Polizas
    {
        public const string Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_0/PolizasPeriodo";

        [XmlElement("Poliza")] public List<PolizasPoliza> Poliza { get; set; } = new List<PolizasPoliza>();
        [XmlAttribute] public string Version { get; set; } = "1.0";
        [XmlAttribute] public string RFC { get; set; }
        [XmlAttribute] public string Mes { get; set; }
        [XmlAttribute] public int Ano { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Polizas.Namespace)]
    public class PolizasPoliza
    {
        [XmlElement("Transaccion")] public List<PolizasPolizaTransaccion> Transaccion { get; set; } = new List<PolizasPolizaTransaccion>();
        [XmlAttribute] public int Tipo { get; set; }
        [XmlAttribute] public string Num { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime Fecha { get; set; }
        [XmlAttribute] public string Concepto { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Polizas.Namespace)]
    public class PolizasPolizaTransaccion
    {
        [XmlElement("Cheque")] public List<PolizasPolizaTransaccionCheque> Cheque { get; set; } = new List<PolizasPolizaTransaccionCheque>();
        [XmlElement("Transferencia")] public List<PolizasPolizaTransaccionTransferencia> Transferencia { get; set; } = new List<PolizasPolizaTransaccionTransferencia>();
        [XmlElement("Comprobantes")] public List<PolizasPolizaTransaccionComprobantes> Comprobantes { get; set; } = new List<PolizasPolizaTransaccionComprobantes>();
        [XmlAttribute] public string NumCta { get; set; }
        [XmlAttribute] public string Concepto { get; set; }
        [XmlAttribute] public decimal Debe { get; set; }
        [XmlAttribute] public decimal Haber { get; set; }
        [XmlAttribute] public string Moneda { get; set; }
        [XmlAttribute] public decimal TipCamb { get; set; }
        [XmlIgnore] public bool TipCambSpecified { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Polizas.Namespace)]
    public class PolizasPolizaTransaccionCheque
    {
        [XmlAttribute] public string Num { get; set; }
        [XmlAttribute] public string Banco { get; set; }
        [XmlAttribute] public string CtaOri { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime Fecha { get; set; }
        [XmlAttribute] public decimal Monto { get; set; }
        [XmlAttribute] public string Benef { get; set; }
        [XmlAttribute] public string RFC { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Polizas.Namespace)]
    public class PolizasPolizaTransaccionTransferencia
    {
        [XmlAttribute] public string CtaOri { get; set; }
        [XmlAttribute] public string BancoOri { get; set; }
        [XmlAttribute] public decimal Monto { get; set; }
        [XmlAttribute] public string CtaDest { get; set; }
        [XmlAttribute] public string BancoDest { get; set; }
        [XmlAttribute(DataType = "date")] public DateTime Fecha { get; set; }
        [XmlAttribute] public string Benef { get; set; }
        [XmlAttribute] public string RFC { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Polizas.Namespace)]
    public class PolizasPolizaTransaccionComprobantes
    {
        [XmlAttribute] public string UUID_CFDI { get; set; }
        [XmlAttribute] public decimal Monto { get; set; }
        [XmlAttribute] public string RFC { get; set; }
    }
}
