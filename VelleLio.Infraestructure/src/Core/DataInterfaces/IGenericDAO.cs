namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Generic contract for NHibernate
	/// </summary>
	/// <typeparam name="T">Entity type</typeparam>
	public interface IGenericDAO<T, Id>
	{
		/// <summary>
		/// Find by id
		/// </summary>
		/// <param name="id">entity id</param>
		/// <returns>Entity by id</returns>
		T FindById(Id id);

		/// <summary>
		/// Find all
		/// </summary>
		/// <returns>Entity list</returns>
		IList<T> FindAll();

		/// <summary>
		/// Find entities by propierties (AND conditional)
		/// </summary>
		/// <param name="parameters">properties to find</param>
		/// <param name="values">properties values</param>
		/// <returns>Entity list</returns>
		IList<T> FindAllByProperties(string[] parameters, object[] values);

		/// <summary>
		/// Find entity by propierties (AND conditional)
		/// </summary>
		/// <param name="parameters">properties to find</param>
		/// <param name="values">properties values</param>
		/// <returns>Entity</returns>
		T FindByProperties(string[] parameters, object[] values);

		/// <summary>
		/// Find value of object by query with parameters
		/// </summary>
		/// <param name="query">HQL query</param>
		/// <param name="parameters">parameters of query</param>
		/// <param name="values">values of parameters</param>
		/// <returns>Object found by query</returns>
		object FindObjectByQuery(string query, string[] parameters, object[] values);

		/// <summary>
		/// Find objects by query
		/// </summary>
		/// <param name="query">Query to find objects</param>
		/// <returns>List of objects found by query</returns>
		IList FindObjectsByQuery(string query);

		/// <summary>
		/// Find objects by range
		/// </summary>
		IList FindObjectsByQuery(string query, int start, int limit);

		/// <summary>
		/// Save entity
		/// </summary>
		/// <param name="entity">entity</param>
		/// <returns>Entity saved</returns>
		T Save(T entity);

		/// <summary>
		/// Save or update entity
		/// </summary>
		/// <param name="entity">entity</param>
		/// <returns>Entity saved or updated</returns>
		T SaveOrUpdate(T entity);

		/// <summary>
		/// Update entity
		/// </summary>
		/// <param name="entity">entity</param>
		/// <returns>Entity updated</returns>
		T Update(T entity);

		/// <summary>
		/// Delete entity
		/// </summary>
		/// <param name="entity">entity</param>
		void MakeTransient(T entity);

		/// <summary>
		/// Query offset and limit
		/// </summary>
		IList<T> FindByQueryFiltered(string query, int start, int limit);

		/// <summary>
		/// Takes an entity plus the property names to sort by; asc picks ascending or descending.
		/// </summary>
		IList<T> FindByCriteriaOrdered(T entity, IList<string> propertyNames, bool asc);
		/// <summary>
		/// expParameters and expValues pair up by index, as in FindAllByProperties, and the
		/// projection names choose the returned columns.
		/// </summary>
		System.Array FindByExpressionsProjections(string[] expParameters, object[] expValues, string[] projections);
	}
}
