/*
 * Lists script kinds from Ninguno, which is 0 and so the default value, up to
 * IdClaveNombreEmpresaSucursal, which is 6.
 */
namespace VelleLio.Infraestructure.Data
{
    public enum enumTipoScriptUnirBD
    {
        Ninguno = 0,
        Id,
        IdEmpresa,
        IdSucursal,
        IdEmpresaSucursal,
        IdClaveNombre,
        IdClaveNombreEmpresaSucursal
    }
}
