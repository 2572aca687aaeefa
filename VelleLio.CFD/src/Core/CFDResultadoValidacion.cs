/*
 * Carries the outcome of validating one XML document: an EsCFD flag, a status text, the RfcEmisor
 * value, the XML name and a list of detail entries. It has no serialization attributes and no
 * logic.
 */
using System.Collections.Generic;

namespace VelleLio.CFD.Core
{
    public class CFDResultadoValidacion
    {
        private bool _esCFD;
        private string _status;
        private string _rfcEmisor;
        private string _nombreXml;
        private IList<CFDDetalleValidacion> _detalleValidacion;
        
        public bool EsCFD
        {
            get { return _esCFD; }
            set { _esCFD = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string RfcEmisor
        {
            get { return _rfcEmisor; }
            set { _rfcEmisor = value; }
        }

        public string NombreXml
        {
            get { return _nombreXml; }
            set { _nombreXml = value; }
        }

        /// <summary>
        /// Starts as null because no list is created here, so callers must assign one before adding
        /// details.
        /// </summary>
        public IList<CFDDetalleValidacion> DetalleValidacion
        {
            get
            {
                return _detalleValidacion;
            }
            set
            {
                _detalleValidacion = value;
            }
        }
    }
}
