/*
 * Carries the outcome of an import. ResultadoImportacion gathers the imported Concepto, Receptor
 * and Comprobante objects together with counters. ReceptorImportacion is a flat, serializable form
 * of a customer with tax id, name, e-mail and address parts. Neither type has logic, so every
 * value is set by whoever runs the import. The counters are separate fields and are not computed
 * from the lists, so code that changes a list must also update the matching count.
 */
using System.Collections.Generic;
using VelleLio.CFD.Core;

namespace VelleLio.Infraestructure.Core
{
    public class ResultadoImportacion
    {

        #region Variables Privadas

        /// <summary>
        /// The three lists start null because the class has no constructor; the importer must
        /// assign them, or a reader must check for null before use.
        /// </summary>
        private IList<Concepto> _conceptos;
        private IList<Receptor> _clientes;
        private IList<Comprobante> _comprobantes;
        
        /// <summary>
        /// Counters are kept apart from the lists, so NumeroClientes need not equal Clientes.Count.
        /// NumeroArchivosProcesados and NumeroImpuestos have no list at all, so each count is only
        /// as accurate as the code that sets it.
        /// </summary>
        private int _numeroArchivosProcesados;
        private int _numeroComprobantesIngreso;
        private int _numeroComprobantesEgreso;
        private int _numeroClientes;
        private int _numeroArticulos;
        private int _numeroImpuestos;

        #endregion

        #region "GTTER & SETTER"

        public IList<Concepto> Conceptos
        {
            get { return _conceptos; }
            set { _conceptos = value; }
        }

        public IList<Receptor> Clientes
        {
            get { return _clientes; }
            set { _clientes = value; }
        }

        public IList<Comprobante> Comprobantes
        {
            get { return _comprobantes; }
            set { _comprobantes = value; }
        }

        public int NumeroArchivosProcesados
        {
            get { return _numeroArchivosProcesados;}
            set { _numeroArchivosProcesados = value;}
        }

        /// <summary>
        /// Ingreso and egreso receipts are counted separately, and their sum is not stored
        /// anywhere.
        /// </summary>
        public int NumeroComprobantesIngreso
        {
            get { return _numeroComprobantesIngreso;}
            set { _numeroComprobantesIngreso = value;}
        }

        public int NumeroComprobantesEgreso
        {
            get { return _numeroComprobantesEgreso;}
            set { _numeroComprobantesEgreso = value;}
        }

        public int NumeroClientes
        {
            get { return _numeroClientes;}
            set { _numeroClientes = value;}
        }

        public int NumeroArticulos
        {
            get { return _numeroArticulos;}
            set { _numeroArticulos = value;}
        }

        public int NumeroImpuestos
        {
            get { return _numeroImpuestos;}
            set { _numeroImpuestos = value;}
        }

        #endregion

    }


    /// <summary>
    /// With the data-contract attribute, only members marked as data members are serialized. Here
    /// these are the thirteen public string properties, written under their property names; the
    /// private fields are reached only through those properties.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ReceptorImportacion
    {
        #region Variables Privadas

        /// <summary>
        /// Every field starts null, so a serialized object with unset parts carries nulls rather
        /// than empty strings.
        /// </summary>
        private string _rfc;
        private string _razonSocial;
        private string _correo;
        private string _domCalle;
        private string _domExterior;
        private string _domInterior;
        private string _domColonia;
        private string _domLocalidad;
        private string _domReferencia;
        private string _domMunicipio;
        private string _domEstado;
        private string _domPais;
        private string _domCP;

        #endregion

        #region "GTTER & SETTER"

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Rfc
        {
            get { return _rfc; }
            set { _rfc = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RazonSocial
        {
            get { return _razonSocial; }
            set { _razonSocial = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Correo
        {
            get { return _correo; }
            set { _correo = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomCalle
        {
            get { return _domCalle; }
            set { _domCalle = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomExterior
        {
            get { return _domExterior; }
            set { _domExterior = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomInterior
        {
            get { return _domInterior; }
            set { _domInterior = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomColonia
        {
            get { return _domColonia; }
            set { _domColonia = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomLocalidad
        {
            get { return _domLocalidad; }
            set { _domLocalidad = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomReferencia
        {
            get { return _domReferencia; }
            set { _domReferencia = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomMunicipio
        {
            get { return _domMunicipio; }
            set { _domMunicipio = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomEstado
        {
            get { return _domEstado; }
            set { _domEstado = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomPais
        {
            get { return _domPais; }
            set { _domPais = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DomCP
        {
            get { return _domCP; }
            set { _domCP = value; }
        }

        #endregion

        #region "CTOR"

        /// <summary>
        /// The data-contract serializer builds objects without calling this constructor, so nothing
        /// placed here would run on deserialized objects.
        /// </summary>
        public ReceptorImportacion()
        {
        }

        #endregion

    }
}
