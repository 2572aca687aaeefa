/*
 * Holds one stamped document's data as a serializable record: issuer and receiver name and RFC
 * strings, serie, folio, uuid, two seal strings, a nullable total, three nullable dates and a
 * nullable cancelado flag. Every property is a plain get/set over a private field, with no
 * validation or conversion. Each of the nullable members has a paired bool ...Specified property,
 * and both halves are serialized as separate data members. Nothing in the class ties a value to
 * its flag, so code that fills or reads an instance has to set or check both itself.
 */
using System;
using System.Runtime.Serialization;

namespace VelleLio.CFDI.Core
{
    /// <summary>
    /// Under DataContract only members marked DataMember are serialized, so the private fields stay
    /// out of the contract; no Name is given, so each property's own name is its serialized name
    /// and renaming one changes the serialized shape.
    /// </summary>
    [DataContract]
    public class CFDIDatos
    {
        /// <summary>
        /// Each nullable field below has a matching ...FieldSpecified bool, and the pair can
        /// disagree, for example cancelado true with canceladoSpecified false; this class keeps
        /// that state as it is.
        /// </summary>
        private bool? canceladoField;

        private bool canceladoFieldSpecified;

        private string emisorNombreField;

        private string emisorRFCField;

        private DateTime? fechaCancelacionField;

        private bool fechaCancelacionFieldSpecified;

        private DateTime? fechaEmisionField;

        private bool fechaEmisionFieldSpecified;

        private DateTime? fechaTimbradoField;

        private bool fechaTimbradoFieldSpecified;

        private string folioField;

        private string receptorNombreField;

        private string receptorRFCField;

        private string selloDigitalField;

        private string selloSATField;

        private string serieField;

        private decimal? totalField;

        private bool totalFieldSpecified;

        private string uuidField;

        /// <summary>
        /// cancelado can be null, false or true, and its flag is stored beside it; a reader that
        /// only tests for true treats null and false alike.
        /// </summary>
        [DataMember]
        public bool? cancelado
        {
            get
            {
                return this.canceladoField;
            }
            set
            {
                this.canceladoField = value;
            }
        }

        /// <summary>
        /// Set apart from cancelado: assigning cancelado does not change this flag, which starts as
        /// false on a new instance.
        /// </summary>
        [DataMember]
        public bool canceladoSpecified
        {
            get
            {
                return this.canceladoFieldSpecified;
            }
            set
            {
                this.canceladoFieldSpecified = value;
            }
        }

        [DataMember]
        public string emisorNombre
        {
            get
            {
                return this.emisorNombreField;
            }
            set
            {
                this.emisorNombreField = value;
            }
        }

        [DataMember]
        public string emisorRFC
        {
            get
            {
                return this.emisorRFCField;
            }
            set
            {
                this.emisorRFCField = value;
            }
        }

        /// <summary>
        /// fechaCancelacion, fechaEmision and fechaTimbrado are nullable DateTime values stored
        /// exactly as assigned, with no time zone or Kind conversion in this class.
        /// </summary>
        [DataMember]
        public DateTime? fechaCancelacion
        {
            get
            {
                return this.fechaCancelacionField;
            }
            set
            {
                this.fechaCancelacionField = value;
            }
        }

        [DataMember]
        public bool fechaCancelacionSpecified
        {
            get
            {
                return this.fechaCancelacionFieldSpecified;
            }
            set
            {
                this.fechaCancelacionFieldSpecified = value;
            }
        }

        [DataMember]
        public DateTime? fechaEmision
        {
            get
            {
                return this.fechaEmisionField;
            }
            set
            {
                this.fechaEmisionField = value;
            }
        }

        [DataMember]
        public bool fechaEmisionSpecified
        {
            get
            {
                return this.fechaEmisionFieldSpecified;
            }
            set
            {
                this.fechaEmisionFieldSpecified = value;
            }
        }

        [DataMember]
        public DateTime? fechaTimbrado
        {
            get
            {
                return this.fechaTimbradoField;
            }
            set
            {
                this.fechaTimbradoField = value;
            }
        }

        [DataMember]
        public bool fechaTimbradoSpecified
        {
            get
            {
                return this.fechaTimbradoFieldSpecified;
            }
            set
            {
                this.fechaTimbradoFieldSpecified = value;
            }
        }

        [DataMember]
        public string folio
        {
            get
            {
                return this.folioField;
            }
            set
            {
                this.folioField = value;
            }
        }

        [DataMember]
        public string receptorNombre
        {
            get
            {
                return this.receptorNombreField;
            }
            set
            {
                this.receptorNombreField = value;
            }
        }

        [DataMember]
        public string receptorRFC
        {
            get
            {
                return this.receptorRFCField;
            }
            set
            {
                this.receptorRFCField = value;
            }
        }

        [DataMember]
        public string selloDigital
        {
            get
            {
                return this.selloDigitalField;
            }
            set
            {
                this.selloDigitalField = value;
            }
        }

        [DataMember]
        public string selloSAT
        {
            get
            {
                return this.selloSATField;
            }
            set
            {
                this.selloSATField = value;
            }
        }

        [DataMember]
        public string serie
        {
            get
            {
                return this.serieField;
            }
            set
            {
                this.serieField = value;
            }
        }

        /// <summary>
        /// total is a nullable decimal with its own flag; no rounding or sign check happens here,
        /// so a value such as -0.005 is kept as assigned.
        /// </summary>
        [DataMember]
        public decimal? total
        {
            get
            {
                return this.totalField;
            }
            set
            {
                this.totalField = value;
            }
        }

        [DataMember]
        public bool totalSpecified
        {
            get
            {
                return this.totalFieldSpecified;
            }
            set
            {
                this.totalFieldSpecified = value;
            }
        }

        /// <summary>
        /// uuid is a plain string whose format is not checked here, so an empty or malformed value
        /// is accepted and serialized unchanged.
        /// </summary>
        [DataMember]
        public string uuid
        {
            get
            {
                return this.uuidField;
            }
            set
            {
                this.uuidField = value;
            }
        }
    }
}
