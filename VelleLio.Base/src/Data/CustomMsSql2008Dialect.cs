/*
 * Replaces the SQL Server 2008 dialect's type mappings so strings become varchar and DateTime
 * becomes smalldatetime when NHibernate generates schema or parameters.
 */
using System;
using System.Data;


using NHibernate.Dialect;

namespace VelleLio.Base.Data
{
    public class CustomMsSql2008Dialect : MsSql2008Dialect
    {
        public CustomMsSql2008Dialect()
        {
            RegisterColumnType(DbType.String, "varchar");
            RegisterColumnType(DbType.DateTime, "smalldatetime");
            // Registering these names lets HQL queries call the SQL Server full-text predicates
            // freetext and contains by name.
            RegisterFunction("freetext",
                             new NHibernate.Dialect.Function.StandardSQLFunction("freetext", null));
            RegisterFunction("contains",
                             new NHibernate.Dialect.Function.StandardSQLFunction("contains", null));
        }
    }
}
