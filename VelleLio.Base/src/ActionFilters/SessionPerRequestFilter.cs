/*
 * Ties one NHibernate session and transaction to each MVC request, for the database named by
 * SessionManager.currentDataBase. OnActionExecuting begins the transaction and binds the session
 * to NHibernate's current-session context. OnActionExecuted undoes this only when the action threw
 * an unhandled exception. OnResultExecuted runs after the view: it unbinds the session, commits or
 * rolls back, and closes it. When the database name is null, all three hooks leave the database
 * alone.
 */
using System;
using System.Configuration;
using System.Web.Mvc;
using VelleLio.Base.Data;
using VelleLio.Base.View;
using log4net;
using NHibernate;
using NHibernate.Context;
using NHibernate.Dialect.Schema;

namespace VelleLio.Base.ActionFilters
{
    public class SessionPerRequestFilter : ActionFilterAttribute
    {
        /// <summary>
        /// Supplies the database name that each hook reads at the moment it runs; one
        /// SessionManager is created per filter instance.
        /// </summary>
        private SessionManager sm = new SessionManager();
        public override void OnActionExecuting(ActionExecutingContext filterContext1)
        {
            // The transaction is begun before the session is bound, and the binding lets code in
            // the action reach the session as NHibernate's current session.
            if (sm.currentDataBase != null)
            {
                NHibernateHelper.Instance.BeginTransactionOn(sm.currentDataBase);
                CurrentSessionContext.Bind(NHibernateHelper.Instance.GetSessionFrom(sm.currentDataBase));
            }
        }
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            string currentDataBase = sm.currentDataBase;
            // Cleanup here happens only for an unhandled exception; on success the session stays
            // bound for the view and is finished in OnResultExecuted.
            if (filterContext.Exception != null && !filterContext.ExceptionHandled && currentDataBase != null)
            {
                try
                {
                    NHibernate.Context.CurrentSessionContext.Unbind(
                    NHibernateHelper.Instance.GetSessionFrom(currentDataBase).SessionFactory);
                    NHibernateHelper.Instance.RollbackTransactionOn(currentDataBase);
                }
                finally
                {
                    // Closes the session even when unbinding or rollback throws.
                    NHibernateHelper.Instance.CloseSessionOn(currentDataBase);
                }
            }
        }
        public override void OnResultExecuted(ResultExecutedContext filterContext)
        {
            // Any EsDemo value other than "0" means demo mode, where nothing is committed or
            // rolled back but the session is still closed; the setting must exist, because
            // ToString is called on it.
            bool esDemo = System.Configuration.ConfigurationManager.AppSettings["EsDemo"].ToString() == "0" ? false : true;
            try
            {
                if (!esDemo)
                {
                    string currentDataBase = sm.currentDataBase;
                    if (!string.IsNullOrEmpty(currentDataBase))
                    {
                        // Unbind returns the session bound in OnActionExecuting, or null when none
                        // is bound; in the null case the transaction is rolled back instead of
                        // committed.
                        ISession session = NHibernate.Context.CurrentSessionContext.Unbind(
                        NHibernateHelper.Instance.GetSessionFrom(currentDataBase).SessionFactory);
                        if (session != null)
                        {
                            try
                            {
                                if (session.Transaction.IsActive)
                                    NHibernateHelper.Instance.CommitTransactionOn(currentDataBase);
                            }
                            catch (Exception e)
                            {
                                // A failed commit is logged under a logger named after the
                                // database, rolled back and rethrown; the finally block still
                                // closes the session.
                                ILog logger = LogManager.GetLogger(currentDataBase);
                                logger.Error(e.Message, e);
                                NHibernateHelper.Instance.RollbackTransactionOn(currentDataBase);
                                throw;
                            }
                        }
                        else
                            NHibernateHelper.Instance.RollbackTransactionOn(currentDataBase);
                    }
                }
            }
            finally
            {
                // Reads currentDataBase again instead of the local, so the session is also closed
                // in demo mode.
                if (sm.currentDataBase != null)
                {
                    NHibernateHelper.Instance.CloseSessionOn(sm.currentDataBase);
                }
            }
        }
    }
}
