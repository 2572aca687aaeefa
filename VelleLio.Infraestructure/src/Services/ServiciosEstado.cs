/*
 * Declares ServiciosEstado as an empty class with no members.
 */
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Infraestructure.Core.DataInterfaces;


namespace VelleLio.Infraestructure.Services
{
	public class ServiciosEstado
	{

	}
}
