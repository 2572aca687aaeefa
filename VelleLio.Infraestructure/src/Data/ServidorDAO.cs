/*
 * Lists the SQL Server instances that answer SqlDataSourceEnumerator's network discovery. Both
 * methods follow the same steps. Each row is named "Server\Instance", or just "Server" for a
 * default instance. It then gets a 1-based Id in the order it was discovered, and the list is
 * sorted by name. The result depends on which instances answer at the time of the call, so two
 * calls can return different lists.
 */
using System.Collections.Generic;
using System.Linq;
using VelleLio.Infraestructure.Core.DataInterfaces;
using VelleLio.Infraestructure.Core;
using System.Data.Sql;
using System.Data;
using NHibernate;
using NHibernate.Linq;

namespace VelleLio.Infraestructure.Data
{
    public class ServidorDAO: IServidorDAO
    {
        /// <summary>
        /// Builds ConsultaGenerica entries and copies Nombre into ClaveNombre, so both fields hold
        /// the same text.
        /// </summary>
        public IList<ConsultaGenerica> ObtenerListaServidoresSL()
        {
            SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
            DataTable dataSources = instance.GetDataSources();

            IList<ConsultaGenerica> servidores = new List<ConsultaGenerica>();
            for (int i = 0; i < dataSources.Rows.Count; i++)
            {
                ConsultaGenerica servidor = new ConsultaGenerica();

                // A DBNull InstanceName turns into an empty string through ToString, so such a row
                // takes the else branch.
                if (dataSources.Rows[i]["InstanceName"].ToString().Length > 0)
                {
                    servidor.Nombre = dataSources.Rows[i]["ServerName"].ToString() + "\\" + dataSources.Rows[i]["InstanceName"].ToString();
                }
                else
                {
                    servidor.Nombre = dataSources.Rows[i]["ServerName"].ToString();
                }

                // Ids are assigned before sorting, so the sorted list need not be in Id order. If
                // "B" is found first and "A" second, the result is A (Id 2) then B (Id 1).
                servidor.Id = i + 1;
                servidor.ClaveNombre = servidor.Nombre;
                servidores.Add(servidor);
            }

            // OrderBy with the default string comparer sorts names in a culture-sensitive way.
            return servidores.OrderBy(f => f.Nombre).ToList();
        }

        
        /// <summary>
        /// Follows the same steps as ObtenerListaServidoresSL but returns Servidor objects, which
        /// get only Nombre and Id.
        /// </summary>
        public IList<Core.Servidor> ObtenerListaServidores()
        {
            SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
            DataTable dataSources = instance.GetDataSources();

            IList<Servidor> servidores = new List<Servidor>();
            for (int i = 0; i < dataSources.Rows.Count; i++)
            {
                Servidor servidor = new Servidor();

                if (dataSources.Rows[i]["InstanceName"].ToString().Length > 0)
                {
                    servidor.Nombre = dataSources.Rows[i]["ServerName"].ToString() + "\\" + dataSources.Rows[i]["InstanceName"].ToString();
                }
                else
                {
                    servidor.Nombre = dataSources.Rows[i]["ServerName"].ToString();
                }

                servidor.Id = i + 1;
                servidores.Add(servidor);
            }

            return servidores.OrderBy(f => f.Nombre).ToList();
        }
    }
}
