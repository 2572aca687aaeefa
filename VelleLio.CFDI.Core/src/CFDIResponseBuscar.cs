/*
 * Wraps a search reply: an int status and a mensaje string, an int cantidad, and the list of
 * CFDIDatos records found, each as a serializable data member. status and cantidad carry paired
 * ...Specified flags that are serialized beside them.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VelleLio.CFDI.Core
{
    [DataContract]
    public class CFDIResponseBuscar
    {
        private int cantidadField;

        private bool cantidadFieldSpecified;

        /// <summary>
        /// cfdisField is null until a list is assigned, so an empty result and an unset one look
        /// different unless whoever fills the object always assigns a list.
        /// </summary>
        private List<VelleLio.CFDI.Core.CFDIDatos> cfdisField;

        private string mensajeField;

        private int statusField;

        private bool statusFieldSpecified;

        /// <summary>
        /// cantidad is stored separately from cfdis, so it need not match cfdis.Count; cantidad 50
        /// with 10 entries, for example, is accepted as is.
        /// </summary>
        [DataMember]
        public int cantidad
        {
            get
            {
                return this.cantidadField;
            }
            set
            {
                this.cantidadField = value;
            }
        }

        [DataMember]
        public bool cantidadSpecified
        {
            get
            {
                return this.cantidadFieldSpecified;
            }
            set
            {
                this.cantidadFieldSpecified = value;
            }
        }

        [DataMember]
        public List<VelleLio.CFDI.Core.CFDIDatos> cfdis
        {
            get
            {
                return this.cfdisField;
            }
            set
            {
                this.cfdisField = value;
            }
        }

        [DataMember]
        public string mensaje
        {
            get
            {
                return this.mensajeField;
            }
            set
            {
                this.mensajeField = value;
            }
        }

        [DataMember]
        public int status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        [DataMember]
        public bool statusSpecified
        {
            get
            {
                return this.statusFieldSpecified;
            }
            set
            {
                this.statusFieldSpecified = value;
            }
        }
    }
}
