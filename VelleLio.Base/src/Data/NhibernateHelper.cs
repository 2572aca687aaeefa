/*
 * Supplies NHibernate sessions and transactions, keyed by a configuration file name, through one
 * lazily created instance. A session factory is built from a Base64-encoded XML configuration file
 * in the application's Config folder and kept in the ASP.NET runtime cache. Open sessions and
 * transactions are kept in Hashtables stored in CallContext, so each call context has its own set
 * per key. The usual order is BeginTransactionOn, GetSessionFrom for the work, then
 * CommitTransactionOn or RollbackTransactionOn, with CloseSessionOn to release the session;
 * RegisterInterceptorOn must run before any session is opened for that key.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Remoting.Messaging;
using System.Xml;
using System.Web;

using System.Reflection;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Dialect.Function;
using NHibernate.Tool.hbm2ddl;
using NHibernate.Criterion;
using NHibernate.Metadata;
using NHibernate.Persister.Entity;
using NHibernate.Type;

using VelleLio.Base.Security;
using System.IO;

using VelleLio.Base;
using VelleLio.Base.View;
namespace VelleLio.Base.Data
{

    public sealed class NHibernateHelper
    {
        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private NHibernateHelper()
        {

        }
        /// <summary>
        /// Retrieve a cached NHibernateHelper instance
        /// </summary>
        public static NHibernateHelper Instance
        {
            // The Nested holder creates the instance on first access to Instance; its empty static
            // constructor keeps the type from being marked beforefieldinit, so creation waits
            // until first use.
            get { return Nested.NHibernateHelper; }
        }

        SessionManager sm = new SessionManager();

        private class Nested
        {
            static Nested()
            { }
            internal static readonly NHibernateHelper NHibernateHelper = new NHibernateHelper();
        }

        /// <summary>
        /// Get a session factory from one of several possible configurations..
        /// </summary>
        /// <param name="_sessionFactoryConfigPath"></param>
        /// <returns></returns>
        private ISessionFactory GetSessionFactoryFor(string _sessionFactoryConfigPath)
        {
            // The argument is a file name relative to the Config folder under the application base
            // directory. The full path built here is also the cache key, so the same name always
            // maps to the same cached factory.
            string sessionFactoryConfigPath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "Config\\" + _sessionFactoryConfigPath;
            if (String.IsNullOrEmpty(sessionFactoryConfigPath))
                throw new ArgumentNullException("sessionFactoryConfigPath may not be null nor empty");

            // First, try to get it out of the cache
            ISessionFactory sessionFactory = (ISessionFactory)HttpRuntime.Cache.Get(sessionFactoryConfigPath);

            // If we missed the cache...
            if (sessionFactory == null)
            {
                // First make sure the path to the config is legit in case config path
                // fix-ups failed earlier on..
                if (!File.Exists(sessionFactoryConfigPath))
                    throw new FileNotFoundException("The config file at '" + sessionFactoryConfigPath + "' could not be found.");

                // Set up the Configuration object based on the config file
                Configuration cfg = new Configuration();
                StreamReader sw = new StreamReader(sessionFactoryConfigPath);
                

                // The file holds Base64 text; after decoding it is NHibernate's XML configuration,
                // re-encoded with the system default code page so XmlReader can read it from
                // memory.
                string json = EncryptionHelper.Base64Decode(sw.ReadToEnd());
                sw.Close();
                sw.Dispose();
                XmlReader configReader = XmlReader.Create(new MemoryStream(System.Text.Encoding.Default.GetBytes( json)));
                cfg.Configure(configReader);
                configReader.Close();

                // Build the SessionFactory
                sessionFactory = cfg.BuildSessionFactory();

                if (sessionFactory == null)
                    throw new InvalidOperationException("cfg.BuildSessionFactory() returned null.");

                // And store it in the Cache for later requests
                

                HttpRuntime.Cache.Add(
                    sessionFactoryConfigPath,
                    sessionFactory,
                    null,
                    DateTime.Now.AddDays(7),
                    TimeSpan.Zero,
                    System.Web.Caching.CacheItemPriority.High,
                    null
                    );
            }
            // Returns the cached factory or the one just built; a new factory is stored with
            // absolute expiry seven days ahead, high priority and no sliding expiry, after which
            // the next call rebuilds it from the file.
            return sessionFactory;
        }

        /// <summary>
        /// Allows you to register an interceptor on a new session.  This may not be called if there is already
        /// an open session attached to the <see cref="HttpContext"/> or <see cref="CallContext"/>.
        /// <list type="bullet">
        ///		<item>
        ///			<description>
        ///				<see cref="HttpContext"/> - ASP.Net
        ///			</description>
        ///		</item>
        ///		<item>
        ///			<description>
        ///				<see cref="CallContext"/> - Non ASP.Net
        ///			</description>
        ///		</item>
        ///	</list>
        /// </summary>
        /// <param name="sessionFactoryConfigPath">The path (relative to the 'bin' folder of this web app) of the
        /// <c>NHibernate</c> configuration file to use to generate an <see cref="ISessionFactory"/></param>
        /// <param name="interceptor"></param>
        public void RegisterInterceptorOn(string sessionFactoryConfigPath, IInterceptor interceptor)
        {
            ISession session = (ISession)contextSessions[sessionFactoryConfigPath];
            if (session != null && session.IsOpen)
            {
                // An interceptor can only be attached when a session is opened, so an open session
                // already stored for this key makes registration impossible.
                throw new NHibernate.Cache.CacheException("You cannot register an interceptor once a session has already been opened");
            }

            // Opens the intercepted session now and stores it, so later GetSessionFrom calls for
            // this key return it.
            GetSessionFrom(sessionFactoryConfigPath, interceptor);
        }

        public ISession GetSessionFrom(string sessionFactoryConfigPath)
        {
            return GetSessionFrom(sessionFactoryConfigPath, null);
        }

        /// <summary>
        /// Open a open session on all configuration files.
        /// </summary>
        /// <param name="sessionFactoryConfigPath"></param>
        /// <returns></returns>
        public ISession OpenSession(string sessionFactoryConfigPath)
        {
            // Unlike GetSessionFrom, this opens a new session on every call and does not store it
            // in the context map, so CloseSessionOn never closes it and the caller must.
            return GetSessionFactoryFor(sessionFactoryConfigPath).OpenSession();
        }

        private ISession GetSessionFrom(string sessionFactoryConfigPath, IInterceptor interceptor)
        {
            // Returns whatever session is already stored for this key in the current call context,
            // without checking whether it is open; only when none is stored is one opened and
            // stored.
            ISession session = (ISession)contextSessions[sessionFactoryConfigPath];

            if (session == null)
            {
                if (interceptor != null)
                {
                    session = GetSessionFactoryFor(sessionFactoryConfigPath).OpenSession(interceptor);
                }
                else
                {
                    session = GetSessionFactoryFor(sessionFactoryConfigPath).OpenSession();
                }

                contextSessions[sessionFactoryConfigPath] = session;
            }

            if (session == null)
                throw new ApplicationException("session was null");

            return session;
        }

        public void CloseSessionOn(string sessionFactoryConfigPath)
        {
            // The entry is removed before closing, so the next GetSessionFrom for this key opens a
            // fresh session; a missing or already closed session is simply dropped.
            ISession session = (ISession)contextSessions[sessionFactoryConfigPath];
            contextSessions.Remove(sessionFactoryConfigPath);
            if (session != null && session.IsOpen)
                session.Close();
        }

        public void BeginTransactionOn(string sessionFactoryConfigPath)
        {
            // At most one transaction per key is tracked: if one is already stored the call does
            // nothing, so repeated Begin calls share the first transaction.
            ITransaction transaction = (ITransaction)contextTransactions[sessionFactoryConfigPath];

            if (transaction == null)
            {
                transaction = GetSessionFrom(sessionFactoryConfigPath).BeginTransaction();
                contextTransactions.Add(sessionFactoryConfigPath, transaction);
            }
        }

        public void CommitTransactionOn(string sessionFactoryConfigPath)
        {
            // Commits only a transaction that is still pending, and removes its entry on success
            // while leaving the session open. If Commit throws a HibernateException, the
            // transaction is rolled back, the session closed and the exception rethrown.
            ITransaction transaction = (ITransaction)contextTransactions[sessionFactoryConfigPath];

            try
            {
                if (transaction != null && !transaction.WasCommitted && !transaction.WasRolledBack)
                {
                    transaction.Commit();
                    contextTransactions.Remove(sessionFactoryConfigPath);
                }
            }
            catch (HibernateException ex)
            {
                String message = ex.Message;
                RollbackTransactionOn(sessionFactoryConfigPath);
                throw;
            }
        }

        public void RollbackTransactionOn(string sessionFactoryConfigPath)
        {
            // The entry is removed before rolling back, and the finally block closes and drops the
            // session even if Rollback throws, so afterwards neither map holds anything for this
            // key.
            ITransaction transaction = (ITransaction)contextTransactions[sessionFactoryConfigPath];

            try
            {
                contextTransactions.Remove(sessionFactoryConfigPath);
                if (transaction != null && !transaction.WasCommitted && !transaction.WasRolledBack)
                    transaction.Rollback();
            }
            finally
            {
                CloseSessionOn(sessionFactoryConfigPath);
            }
        }

        /// <summary>
        /// Reads the private field named trans from NHibernate's transaction object by reflection
        /// to reach the underlying SqlTransaction. A transaction must have been begun with
        /// BeginTransactionOn for this key; otherwise trans is null and the GetType call throws.
        /// </summary>
        public SqlTransaction GetCurrentTransaction(string sessionFactoryConfigPath)
        {
            ITransaction trans = (ITransaction)contextTransactions[sessionFactoryConfigPath];

            SqlTransaction sqlTrans = (SqlTransaction)trans.GetType().InvokeMember("trans",
            BindingFlags.NonPublic |
            BindingFlags.Instance |
            BindingFlags.GetField, null, trans, null);

            return sqlTrans;
        }

      

        /// <summary>
        /// Created on first access under its own CallContext slot. SetData data belongs to the
        /// current thread's call context and does not flow to threads started from it, so
        /// transactions begun on one thread are not visible from another.
        /// </summary>
        private Hashtable contextTransactions
        {
            get
            {
                if (CallContext.GetData("CONTEXT_TRANSACTIONS") == null)
                {
                    CallContext.SetData("CONTEXT_TRANSACTIONS", new Hashtable());
                }
                return (Hashtable)CallContext.GetData("CONTEXT_TRANSACTIONS");
            }
        }

        /// <summary>
        /// Same lazy per-context pattern as contextTransactions, in a separate slot, holding one
        /// session per configuration key.
        /// </summary>
        private Hashtable contextSessions
        {
            get
            {
                if (CallContext.GetData("CONTEXT_SESSIONS") == null)
                {
                    CallContext.SetData("CONTEXT_SESSIONS", new Hashtable());
                }
                return (Hashtable)CallContext.GetData("CONTEXT_SESSIONS");
            }
        }
    }
}
