/*
 * Serves country, state, municipality and city data by delegating to five DAOs, one for each level
 * plus postal codes. Lookups pass straight through to the DAOs. Saving works in one of two ways:
 * comma-separated string arrays update records found by their former name, while the "SL" variants
 * rebuild XML documents. The first of those XML documents is "Paises", holding one registro per
 * country, and the second is a per-country "PaisesNNNEstados" document, where NNN is the
 * three-digit country clave; a new country's states file is created with that same name.
 * ObtenerEstados converts Estado entities into EstadoPais objects whose "Anterior" values equal
 * the current ones.
 */
using System;
using System.Collections.Generic;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Infraestructure.Core.DataInterfaces;
using System.Xml;

namespace VelleLio.Infraestructure.Services
{
    public class ServiciosCodigoPostal : IServiciosCodigoPostal
    {
        private readonly ICodigoPostalDAO _DAO;
        private readonly IPaisDAO _DAOPais;
        private readonly IEstadoDAO _DAOEstado;
        private readonly IMunicipioDAO _DAOMunicipio;
        private readonly ICiudadDAO _DAOCiudad;

        public ServiciosCodigoPostal(ICodigoPostalDAO dao, IPaisDAO dao2, IEstadoDAO dao3, IMunicipioDAO dao4, ICiudadDAO dao5)
        {
            _DAO = dao;
            _DAOPais = dao2;
            _DAOEstado = dao3;
            _DAOMunicipio = dao4;
            _DAOCiudad = dao5;
        }

        public IList<Pais> ObtenerPaises()
        {
            return _DAOPais.ObtenerPaises();
        }

        public void GuardarActualizarPaises(Array paises)
        {
            // Each element must be a string of the form "new,old,clave": "B,A,7" finds the country
            // named A, renames it to B and sets Clave 7. The lookup by the old name must return a
            // country.
            foreach (string p in paises)
            {
                string _nombreNuevo = p.Split(new char[] { ',' })[0];
                string _nombreAnterior = p.Split(new char[] { ',' })[1];
                int _clave = int.Parse(p.Split(new char[] { ',' })[2]);

                Pais _pais = _DAOPais.ObtenerPaisPorNombre(_nombreAnterior);
                _pais.Nombre = _nombreNuevo;
                _pais.Clave = _clave;
                _DAOPais.GuardarActualizarPais(_pais);
            }
        }

        public void GuardarActualizarPaisesSL(IList<Pais> paises)
        {
            // The countries document is cleared and then loaded, and each country in the list is
            // appended as a new registro under /paises.
            _DAOPais.LimpiarXML();
            XmlDocument doc = _DAOPais.Cargar("Paises");

            foreach (var item in paises)
            {
                // When the /paises root is missing, every item is skipped, but the document is
                // still saved below.
                XmlNode _xmlNodeList = doc.SelectSingleNode("/paises");
                if (_xmlNodeList != null)
                {
                    XmlElement registro = AgregarElemento(_xmlNodeList, "registro", null);
                    AgregarElemento(registro, "pais", Convert.ToString(item.Clave));
                    AgregarElemento(registro, "nombre", item.Nombre);
                    AgregarElemento(registro, "CP", Convert.ToString(item.AbreviacionCP));
                    AgregarElemento(registro, "rango1", string.Empty);
                    AgregarElemento(registro, "rango2", string.Empty);
                    AgregarElemento(registro, "rango3", string.Empty);
                    AgregarElemento(registro, "rango4", string.Empty);
                    // The states file name pads the clave to three digits, so Clave 52 gives
                    // "Paises052Estados.config".
                    AgregarElemento(registro, "estados", "Paises" + item.Clave.ToString("000") + "Estados.config");
                    // The municipios and ciudades elements are created empty and filled only when
                    // the country carries a file name for them.
                    XmlElement municipios = AgregarElemento(registro, "municipios", string.Empty);
                    XmlElement ciudades = AgregarElemento(registro, "ciudades", string.Empty);
                    if (!string.IsNullOrEmpty(item.CiudadesNombreArchivo))
                    {
                        ciudades.InnerText = item.CiudadesNombreArchivo;
                    }
                    if (!string.IsNullOrEmpty(item.MunicipiosNombreArchivo))
                    {
                        municipios.InnerText = item.MunicipiosNombreArchivo;
                    }
                    
                    // Id 0 marks a country not yet stored, so its states file is created with an
                    // empty estados root, under the same name written in the estados element
                    // above.
                    if (item.Id.Equals(0))
                    {
                        //Genera archivo de Estado
                        _DAOPais.Crear(@"Paises" + item.Clave.ToString("000") + "Estados.config", "<estados></estados>");
                    }
                    
                }
            }

            _DAOPais.Guardar(doc);
        }

        public void EliminarPais(int idPais)
        {
            Pais _pais = _DAOPais.ObtenerPaisPorId(idPais);
            //Elimina el nodo registro del archivo Paises.config
            _DAOPais.EliminarPais(_pais);
        }

        public Pais ObtenerPaisPorId(int id)
        {
            return _DAOPais.ObtenerPaisPorId(id);
        }

        public Pais ObtenerPaisPorNombre(string nombrePais)
        {
            return _DAOPais.ObtenerPaisPorNombre(nombrePais);
        }

        public void EliminarEstado(int idEstado, int idPais)
        {
            // Only the state id and the country id are set on these stub objects before they are
            // handed to the DAO.
            Estado _edo = new Estado();
            _edo.Id = idEstado;
            Pais _pais = new Pais();
            _pais.Id = idPais;
            _edo.Pais = _pais;
            _DAOEstado.EliminarEstado(_edo);
        }

        public void GuardarActualizarEstados(Array estados, int idPais)
        {
            // Each string is "new,old,clave,abbreviation", with the clave at index 2 and the
            // abbreviation at index 3, so "B,A,9,XB" renames state A of the given country to B
            // with Clave 9 and Abreviacion XB.
            foreach (string e in estados)
            {
                string _nombreNuevo = e.Split(new char[] { ',' })[0];
                string _nombreAnterior = e.Split(new char[] { ',' })[1];
                string _abreviacion = e.Split(new char[] {','})[3];
                int _clave = Convert.ToInt32(e.Split(new char[] { ',' })[2]);

                Estado _edo = _DAOEstado.ObtenerEstadoPorNombre(_nombreAnterior, idPais);
                _edo.Clave = _clave;
                _edo.Nombre = _nombreNuevo;
                _edo.Abreviacion = _abreviacion;
                _DAOEstado.GuardarActualizarEstado(_edo);
            }
        }

        public void GuardarActualizarEstadosSL(IList<EstadoPais> estados, int pais)
        {
            
            _DAOEstado.LimpiarXML(pais);

            // For country 3 this gives "Paises003Estados", passed without the ".config" extension
            // to both Cargar and Guardar.
            string _nombreArchivo = "Paises" + pais.ToString("000") + "Estados";
            XmlDocument doc = _DAOEstado.Cargar(_nombreArchivo);

            foreach (EstadoPais e in estados)
            {
                XmlNode _xmlNodeList = doc.SelectSingleNode("/estados");
                if (_xmlNodeList != null)
                {
                    XmlElement registro = AgregarElemento(_xmlNodeList, "registro", null);
                    // Two edo1 elements are appended: the first holds Abreviacion, and the second
                    // is empty.
                    AgregarElemento(registro, "estado", e.Clave);
                    AgregarElemento(registro, "nombre", e.Nombre);
                    AgregarElemento(registro, "edo1", e.Abreviacion);
                    AgregarElemento(registro, "edo1", string.Empty);
                    // The range elements start empty and are filled only for non-empty values, so
                    // null and "" both leave an empty element.
                    XmlElement childrango1 = AgregarElemento(registro, "rango1", string.Empty);
                    XmlElement childrango2 = AgregarElemento(registro, "rango2", string.Empty);

                    //Existe el rango1 le actualiza el valor
                    if (!string.IsNullOrEmpty(e.Rango1))
                    {
                        childrango1.InnerText = e.Rango1;
                    }
                    
                    //Existe el rango2 le actualiza el valor
                    if (!string.IsNullOrEmpty(e.Rango2))
                    {
                        childrango2.InnerText = e.Rango2;
                    }
                }
            }

            _DAOEstado.Guardar(doc, _nombreArchivo);
        }

        public IList<EstadoPais> ObtenerEstados(int pais)
        {
            IList<EstadoPais> estados = new List<EstadoPais>();

            Pais entityPais = _DAOPais.ObtenerPaisPorId(pais);
            // A country Id of 0 is treated as not found, and an empty list is returned.
            if (entityPais.Id != 0)
            {
                IList<Estado> edos = _DAOEstado.ObtenerEstados(entityPais);
                foreach (Estado e in edos)
                {
                    EstadoPais objEstadoPais = new EstadoPais();

                    objEstadoPais.Id = e.Id;
                    objEstadoPais.Clave = e.Clave.ToString();
                    objEstadoPais.ClaveAnterior = objEstadoPais.Clave;
                    // A null SubClave becomes "" in Abreviacion, while SubClave itself keeps the
                    // null.
                    objEstadoPais.Abreviacion = e.SubClave == null?"":e.SubClave;
                    objEstadoPais.AbreviacionAnterior = objEstadoPais.Abreviacion;
                    objEstadoPais.NombrePais = entityPais.Nombre;
                    objEstadoPais.Nombre = e.Nombre;
                    objEstadoPais.ClaveNumero = e.Clave;
                    objEstadoPais.NombreAnterior = objEstadoPais.Nombre;
                    // The clave is padded to at least two digits, so 5 gives "05 " plus the name,
                    // while 123 stays "123 ".
                    objEstadoPais.ClaveNombre = Int32.Parse(objEstadoPais.Clave).ToString("00") + " " + objEstadoPais.Nombre;
                    objEstadoPais.SubClave = e.SubClave;
                    objEstadoPais.Rango1 = e.Rango1;
                    objEstadoPais.Rango2 = e.Rango2;
                    estados.Add(objEstadoPais);
                }
            }

            return estados;
        }

        public Estado ObtenerEstadoPorNombre(string nombreEstado, int idPais)
        {
            return _DAOEstado.ObtenerEstadoPorNombre(nombreEstado, idPais);
        }

        public Estado ObtenerEstadoPorCP(int codigoPostal, Pais entityPais)
        {
            return _DAOEstado.ObtenerEstadoPorCP(codigoPostal, entityPais);
        }

        public IList<Municipio> ObtenerMunicipios(Pais entityPais)
        {
            return _DAOMunicipio.ObtenerMunicipios(entityPais);
        }

        public Municipio ObtenerMunicipioPorCP(int codigoPostal, Estado entityEstado)
        {
            return _DAOMunicipio.ObtenerMunicipioPorCP(codigoPostal, entityEstado);
        }

        public IList<Ciudad> ObtenerCiudades(Pais entityPais)
        {
            return _DAOCiudad.ObtenerCiudades(entityPais);
        }

        public Ciudad ObtenerCiudadPorCP(int codigoPostal, Estado entityEstado)
        {
            return _DAOCiudad.ObtenerCiudadPorCP(codigoPostal, entityEstado);
        }

        /// <summary>
        /// Creates the element in the parent's document and appends it last; a null text leaves it
        /// with no content, and the element is returned so callers can nest children under it or
        /// set its text later.
        /// </summary>
        private static XmlElement AgregarElemento(XmlNode padre, string nombre, string texto)
        {
            XmlElement elemento = padre.OwnerDocument.CreateElement(nombre);
            if (texto != null)
            {
                elemento.InnerText = texto;
            }
            padre.AppendChild(elemento);
            return elemento;
        }
    }
}
