namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	/// <summary>
	/// Contract for CodigoPostalDAO, which declares no members of its own: ServiciosCodigoPostal looks postal codes up
	/// through the state, municipality and city DAOs.
	/// </summary>
	public interface ICodigoPostalDAO
	{
	}
}
