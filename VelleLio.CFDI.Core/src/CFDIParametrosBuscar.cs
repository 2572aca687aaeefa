/*
 * Carries the criteria for a search of stamped documents together with Usuario, Password and PAC
 * strings, all as serializable data members. The filters are optional text fields, nullable start
 * and end dates for emission and stamping, a nullable cancelada flag, and int limit and offset for
 * paging. Each non-string filter has a paired ...Specified bool that is serialized next to it and
 * is never set by the class itself. No member checks its value or relates it to another, so
 * ranges, paging bounds and whether credentials are present are left to the code that fills or
 * consumes the object.
 */
using System;
using System.Runtime.Serialization;

namespace VelleLio.CFDI.Core
{
    /// <summary>
    /// Only DataMember properties enter the contract; the private backing fields, including
    /// _usuario, _password and _PAC, are reached only through their properties.
    /// </summary>
    [DataContract]
    public class CFDIParametrosBuscar
    {
        private bool? canceladaField;

        private bool canceladaFieldSpecified;

        private string emisorNombreField;

        private string emisorRFCField;

        private DateTime? fechaEmisionFinField;

        private bool fechaEmisionFinFieldSpecified;

        private DateTime? fechaEmisionInicioField;

        private bool fechaEmisionInicioFieldSpecified;

        private DateTime? fechaTimbradoFinField;

        private bool fechaTimbradoFinFieldSpecified;

        private DateTime? fechaTimbradoInicioField;

        private bool fechaTimbradoInicioFieldSpecified;

        private string folioField;

        private int limitField;

        private bool limitFieldSpecified;

        private int offsetField;

        private bool offsetFieldSpecified;

        private string receptorNombreField;

        private string receptorRFCField;

        private string serieField;

        private string uuidField;

        /// <summary>
        /// These three fields use underscore names instead of the ...Field pattern of the rest, but
        /// behave the same way: plain storage, null until assigned.
        /// </summary>
        private string _usuario;
        private string _password;
        private string _PAC;

        [DataMember]
        public string Usuario
        {
            get
            {
                return _usuario;
            }
            set
            {
                _usuario = value;
            }
        }

        /// <summary>
        /// Password is a data member, so it is part of every serialized copy of this object
        /// together with the search filters.
        /// </summary>
        [DataMember]
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        [DataMember]
        public string PAC 
        {
            get
            {
                return _PAC;
            }
            set
            {
                _PAC = value;
            }
        }

        /// <summary>
        /// cancelada can be null, false or true, and canceladaSpecified is stored beside it rather
        /// than derived from it, so a caller has to set both for the flag to match the value.
        /// </summary>
        [DataMember]
        public bool? cancelada
        {
            get
            {
                return this.canceladaField;
            }
            set
            {
                this.canceladaField = value;
            }
        }

        [DataMember]
        public bool canceladaSpecified
        {
            get
            {
                return this.canceladaFieldSpecified;
            }
            set
            {
                this.canceladaFieldSpecified = value;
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
        /// fechaEmisionInicio and fechaEmisionFin are independent nullable dates; nothing here
        /// checks that the start is on or before the end, so a reversed range is kept as given.
        /// </summary>
        [DataMember]
        public DateTime? fechaEmisionFin
        {
            get
            {
                return this.fechaEmisionFinField;
            }
            set
            {
                this.fechaEmisionFinField = value;
            }
        }

        [DataMember]
        public bool fechaEmisionFinSpecified
        {
            get
            {
                return this.fechaEmisionFinFieldSpecified;
            }
            set
            {
                this.fechaEmisionFinFieldSpecified = value;
            }
        }

        [DataMember]
        public DateTime? fechaEmisionInicio
        {
            get
            {
                return this.fechaEmisionInicioField;
            }
            set
            {
                this.fechaEmisionInicioField = value;
            }
        }

        [DataMember]
        public bool fechaEmisionInicioSpecified
        {
            get
            {
                return this.fechaEmisionInicioFieldSpecified;
            }
            set
            {
                this.fechaEmisionInicioFieldSpecified = value;
            }
        }

        /// <summary>
        /// The stamping date pair follows the same rules as the emission pair: two nullable dates,
        /// each with its own flag, and no ordering check between them.
        /// </summary>
        [DataMember]
        public DateTime? fechaTimbradoFin
        {
            get
            {
                return this.fechaTimbradoFinField;
            }
            set
            {
                this.fechaTimbradoFinField = value;
            }
        }

        [DataMember]
        public bool fechaTimbradoFinSpecified
        {
            get
            {
                return this.fechaTimbradoFinFieldSpecified;
            }
            set
            {
                this.fechaTimbradoFinFieldSpecified = value;
            }
        }

        [DataMember]
        public DateTime? fechaTimbradoInicio
        {
            get
            {
                return this.fechaTimbradoInicioField;
            }
            set
            {
                this.fechaTimbradoInicioField = value;
            }
        }

        [DataMember]
        public bool fechaTimbradoInicioSpecified
        {
            get
            {
                return this.fechaTimbradoInicioFieldSpecified;
            }
            set
            {
                this.fechaTimbradoInicioFieldSpecified = value;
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

        /// <summary>
        /// limit is a plain int, so an unset value reads 0 and only limitSpecified tells an
        /// explicit 0 apart from an absent one; negative values are accepted too.
        /// </summary>
        [DataMember]
        public int limit
        {
            get
            {
                return this.limitField;
            }
            set
            {
                this.limitField = value;
            }
        }

        [DataMember]
        public bool limitSpecified
        {
            get
            {
                return this.limitFieldSpecified;
            }
            set
            {
                this.limitFieldSpecified = value;
            }
        }

        /// <summary>
        /// offset works like limit: it starts at 0 with offsetSpecified false, and offset 20 with
        /// limit 10, for example, are stored as two unrelated numbers with no bounds check.
        /// </summary>
        [DataMember]
        public int offset
        {
            get
            {
                return this.offsetField;
            }
            set
            {
                this.offsetField = value;
            }
        }

        [DataMember]
        public bool offsetSpecified
        {
            get
            {
                return this.offsetFieldSpecified;
            }
            set
            {
                this.offsetFieldSpecified = value;
            }
        }

        /// <summary>
        /// receptorNombre and receptorRFC mirror the emisor pair: unchecked strings that may be
        /// null or empty.
        /// </summary>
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
        /// uuid, serie and folio are free text filters; null and empty strings are both accepted
        /// and serialized as assigned.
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
