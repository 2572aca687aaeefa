using NHibernate;
using NHibernate.Criterion;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;


namespace VelleLio.Infraestructure.Data
{
}
