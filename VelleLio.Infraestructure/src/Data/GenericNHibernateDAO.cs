/*
 * A generic NHibernate DAO base for entity type T with key type Id. Every query and write runs on
 * the session factory's current session, so the caller must have a contextual session bound, and
 * the constructor must receive a non-empty config path, or _sf stays null. Save, Update and
 * MakeTransient first act on the session and then call the BitacoraDAO counterparts to write the
 * audit record. Audit failures are swallowed in Save and Update but propagate from MakeTransient.
 * The finders build Criteria, HQL or SQL queries from parallel name/value arrays paired by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VelleLio.Base.Data;
using VelleLio.Infraestructure.Core.DataInterfaces;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Type;
using VelleLio.Infraestructure.Core;


namespace VelleLio.Infraestructure.Data
{
    /// <summary>
    /// class which defines all DAO's
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="Id"></typeparam>
    public abstract class GenericNHibernateDAO<T, Id> : BitacoraDAO<T, Id>, IGenericDAO<T, Id>
    {
        /// <summary>
        /// Stays null when the constructor receives a null or empty path; it is set once and shared
        /// by every query.
        /// </summary>
        protected readonly ISessionFactory _sf = null;

        protected readonly string SessionFactoryConfigPath;

        #region Constructors
        /// <summary>
        /// Resolves the session factory from NHibernateHelper's session for the given config path
        /// and keeps the path for subclasses.
        /// </summary>
        public GenericNHibernateDAO(string sessionFactoryConfigPath)
        {
            if (!string.IsNullOrEmpty(sessionFactoryConfigPath))
            {
                _sf = NHibernateHelper.Instance.GetSessionFrom(sessionFactoryConfigPath).SessionFactory;
                SessionFactoryConfigPath = sessionFactoryConfigPath;
            }
        }

        #endregion
        #region Do & Undo

        public T FindById(Id id)
        {
            T result;

            // ISession.Get returns null when no row has this id, rather than throwing.
            result = (T)_sf.GetCurrentSession().Get(typeof(T), id);

            return result;
        }

        public IList<T> FindAll()
        {
            ICriteria criteria = _sf.GetCurrentSession().CreateCriteria(typeof(T));
            return criteria.List<T>();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parameters">Muy importante el nombre conceptual de la propiedad que regresa la lista
        /// dentro del JSON de la clase o entidad
        /// </param>
        /// <param name="values"></param>
        /// <returns></returns>
        public IList<T> FindAllByProperties(string[] parameters, object[] values)
        {
            // Each name is paired with the value at the same index, so values must be at least as
            // long as parameters, and all restrictions are ANDed. A null or empty value matches
            // rows where the property is "" or NULL, for example values {null} for "Nombre" yields
            // Nombre = '' OR Nombre IS NULL.
            ICriteria criteria = _sf.GetCurrentSession().CreateCriteria(typeof(T));
            for (int i = 0; i < parameters.Length; i++)
            {
                ICriterion expression;
                if (string.IsNullOrEmpty(values[i] != null ? values[i].ToString() : ""))
                {
                    expression = Restrictions.Or(Restrictions.Eq(parameters[i], ""), Restrictions.IsNull(parameters[i]));
                }
                else
                {
                    expression = Restrictions.Eq(parameters[i], values[i]);
                }
                criteria.Add(expression);
            }
            return criteria.List<T>();
        }

        public T FindByProperties(string[] parameters, object[] values)
        {
            ICriteria criteria = _sf.GetCurrentSession().CreateCriteria(typeof(T));
            for (int i = 0; i < parameters.Length; i++)
            {
                // Uses plain equality on each name/value pair; UniqueResult returns default(T)
                // when nothing matches and throws when more than one row matches.
                criteria.Add(Restrictions.Eq(parameters[i], values[i]));
            }
            return criteria.UniqueResult<T>();
        }

        public object FindObjectByQuery(string myQuery, string[] parameters, object[] values)
        {
            // Named HQL parameters are bound by index, and a null parameters array binds none.
            IQuery query = _sf.GetCurrentSession().CreateQuery(myQuery);
            if (parameters != null)
                for (int i = 0; i < parameters.Length; i++)
                {
                    query.SetParameter(parameters[i], values[i]);
                }
            return query.UniqueResult();
        }

        public IList FindObjectsByQuery(string query)
        {
            return _sf.GetCurrentSession().CreateQuery(query).List();
        }

        public IList FindObjectsByQuery(string query, int start, int limit)
        {
            // start is a zero-based row offset, and limit is the maximum number of rows returned.
            return _sf.GetCurrentSession().CreateQuery(query).SetFirstResult(start).SetMaxResults(limit).List();
        }

        public override T Save(T entity)
        {
            T catalog;

            //si es un nuevo objeto y hay que agregarlo a la base de datos
            if (entity.GetType().GetProperty("Id").GetValue(entity, null).ToString() == "0")
            {
                // The insert happens on the session first, so a failure in the audit below still
                // leaves the entity saved in the session.
                _sf.GetCurrentSession().Save(entity);

                try
                {
                    catalog = base.Save(entity);
                }
                catch (Exception)
                {
                    catalog = entity;
                }

            }
            else
            {
                return Update(entity);
            }

            return catalog;
        }

        public override T SaveOrUpdate(T entity)
        {
            // Writes no audit record, and does not flush.
            _sf.GetCurrentSession().SaveOrUpdate(entity);
            return base.SaveOrUpdate(entity);
        }

        public override T Update(T entity)
        {
            _sf.GetCurrentSession().Update(entity);
            // Flushing sends the pending UPDATE to the database now, so a database error surfaces
            // here, before any audit record is attempted.
            _sf.GetCurrentSession().Flush();

            try
            {
                return base.Update(entity);
            }
            catch (Exception)
            {
                return entity;
            }
        }

        public override void MakeTransient(T entity)
        {
            // The delete is not flushed here, and unlike Save and Update, any exception from the
            // audit record propagates to the caller.
            _sf.GetCurrentSession().Delete(entity);
            base.MakeTransient(entity);
        }

        public void DeleteObjectByQuery(string myQuery, object[] values, IType[] myType)
        {
            // Deletes every object returned by the HQL query, with the positional values typed by
            // the matching entries of myType.
            _sf.GetCurrentSession().Delete(myQuery, values, myType);
        }

        public IList FindObjectsBySQLQuery(string myQuery, string[] parameters, object[] values)
        {
            IQuery _query = null;

            int i = 0;
            _query = _sf.GetCurrentSession().CreateSQLQuery(myQuery);
            // Unlike FindObjectByQuery, parameters must not be null here.
            for (i = 0; i <= parameters.Length - 1; i++)
            {
                _query.SetParameter(parameters[i], values[i]);
            }
            return _query.List();
        }

        public Array FindByExpressionsProjections(string[] expParameters, object[] expValues, string[] projections)
        {
            ICriteria criteria = _sf.GetCurrentSession().CreateCriteria(typeof(T));

            ////Filtro
            for (int i = 0; i <= expParameters.Length - 1; i++)
            {
                // Filters are ANDed equality tests, and the query must match at most one row
                // because UniqueResult is used below.
                criteria.Add(Expression.Eq(expParameters[i], expValues[i]));
            }

            ////Proyecciones
            if (projections.Length > 0)
            {
                ProjectionList prop = Projections.ProjectionList();
                for (int i = 0; i <= projections.Length - 1; i++)
                {
                    prop.Add(Projections.Property(projections[i]));
                }
                criteria.SetProjection(prop);
            }

            //Solo Una propiedad
            if (projections.Length.Equals(1))
            {
                var lista = new System.Collections.ArrayList();
                var value = criteria.UniqueResult();
                lista.Add(value);
                return lista.ToArray();

            }
            return (System.Array)criteria.UniqueResult();
        }

        public IList<T> FindByQueryFiltered(string query, int start, int limit)
        {
            return _sf.GetCurrentSession().CreateQuery(query).SetFirstResult(start).SetMaxResults(limit).List<T>();
        }

        public IList<T> FindByCriteriaOrdered(T entity, IList<string> propertyNames, bool asc)
        {
            ICriteria criteria = _sf.GetCurrentSession().CreateCriteria(typeof(T));
            // Every property gets the same direction, in list order; no filter is applied, so all
            // rows of T are returned sorted.
            foreach (string propertyName in propertyNames)
            {
                Order order = asc ? Order.Asc(propertyName) : Order.Desc(propertyName);
                criteria.AddOrder(order);
            }
            return criteria.List<T>();
        }
        #endregion

    }
}
