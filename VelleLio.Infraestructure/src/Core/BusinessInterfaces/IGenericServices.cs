using System.Collections.Generic;

namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
    /// <summary>
    /// Interface genérica con los métodos para Guardar, Actualizar, Eliminar y Buscar entidades
    /// </summary>
    public interface IGenericServices<T, Id>
    {
        T Save(T entity);
        T Update(T entity);
        void Delete(T entity);
        /// <summary>
        /// Lookup by identifier of the type given as Id.
        /// </summary>
        T FindById(Id id);
        IList<T> FindAll();
    }
}
