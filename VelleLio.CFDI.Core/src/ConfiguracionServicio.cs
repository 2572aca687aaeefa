using System;
using System.Configuration;
using System.ServiceModel;

namespace VelleLio.CFDI.Core
{
    /// <summary>
    /// Where the providers' web services are: each address comes from its appSettings entry, with the provider's
    /// address as the default, so that a run can point a service at another machine.
    /// </summary>
    public static class ConfiguracionServicio
    {
        public static string Direccion(string clave, string porOmision)
        {
            return ConfigurationManager.AppSettings[clave] ?? porOmision;
        }

        /// <summary>
        /// Transport security needs an https address; an http one (a service on this machine) goes without it.
        /// </summary>
        public static BasicHttpSecurityMode ModoSeguridad(string direccion, BasicHttpSecurityMode modo)
        {
            return direccion.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.None : modo;
        }
    }
}
