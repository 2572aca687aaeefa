/*
 * Passes server list requests straight to an injected IServidorDAO and returns its results
 * unchanged, with no caching or filtering. Each method is one call to the DAO, so the DAO's own
 * behavior decides results and errors.
 */
using System.Collections.Generic;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Infraestructure.Core.DataInterfaces;
using VelleLio.Infraestructure.Data;

namespace VelleLio.Infraestructure.Services
{
    public class ServiciosServidor : IServiciosServidor
    {
        private readonly IServidorDAO _DAO;

        public ServiciosServidor(IServidorDAO dao)
        {
            _DAO = dao;
        }

        public IList<ConsultaGenerica> ObtenerListaServidoresSL()
        {
            return _DAO.ObtenerListaServidoresSL();
        }

        public IList<Servidor> ObtenerListaServidores()
        {
            return _DAO.ObtenerListaServidores();
        }
    }
}
