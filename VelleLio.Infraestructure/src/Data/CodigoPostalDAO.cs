/*
 * Implements ICodigoPostalDAO with no members of its own beyond an empty parameterless
 * constructor.
 */
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;

namespace VelleLio.Infraestructure.Data
{
    public class CodigoPostalDAO : ICodigoPostalDAO
    {
        #region Constructores

        public CodigoPostalDAO()
        {
        }

        #endregion

    }
}
