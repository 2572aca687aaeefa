// Replacement for Spring.NET's object container (not served by any registry), with only what the project calls:
// ContextRegistry.GetContext() gives the application context that the configuration section spring/context names
// (its resource config://spring/objects), and GetObject(id) builds each <object id type> there, once, from its type and
// its <constructor-arg ref|value> in order.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Spring.Objects.Factory
{
    public interface IObjectFactory
    {
        object GetObject(string name);
    }
}

namespace Spring.Context
{
    public interface IApplicationContext : Spring.Objects.Factory.IObjectFactory
    {
    }
}

namespace Spring.Context.Support
{
    /// <summary>Reads the spring/context section: the resources that hold the object definitions.</summary>
    public class ContextHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section) { return section; }
    }

    /// <summary>Reads the spring/objects section: the object definitions.</summary>
    public class DefaultSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section) { return section; }
    }

    public static class ContextRegistry
    {
        private static readonly object Candado = new object();
        private static XmlApplicationContext _contexto;

        public static Spring.Context.IApplicationContext GetContext()
        {
            lock (Candado)
            {
                if (_contexto == null)
                {
                    var contexto = ConfigurationManager.GetSection("spring/context") as XmlNode;
                    if (contexto == null)
                        throw new ConfigurationErrorsException("No se encontró la sección de configuración spring/context.");
                    var definiciones = new List<XmlElement>();
                    foreach (XmlElement recurso in contexto.SelectNodes("*[local-name()='resource']"))
                    {
                        var uri = recurso.GetAttribute("uri");
                        if (!uri.StartsWith("config://"))
                            throw new ConfigurationErrorsException("Recurso de objetos no soportado: " + uri);
                        var objetos = ConfigurationManager.GetSection(uri.Substring("config://".Length)) as XmlNode;
                        if (objetos == null)
                            throw new ConfigurationErrorsException("No se encontró la sección de configuración " + uri + ".");
                        definiciones.AddRange(objetos.SelectNodes("*[local-name()='object']").Cast<XmlElement>());
                    }
                    _contexto = new XmlApplicationContext(definiciones);
                }
                return _contexto;
            }
        }
    }

    internal class XmlApplicationContext : Spring.Context.IApplicationContext
    {
        private readonly Dictionary<string, XmlElement> _definiciones = new Dictionary<string, XmlElement>();
        private readonly Dictionary<string, object> _objetos = new Dictionary<string, object>();

        public XmlApplicationContext(IEnumerable<XmlElement> definiciones)
        {
            foreach (var definicion in definiciones) _definiciones[definicion.GetAttribute("id")] = definicion;
        }

        public object GetObject(string name)
        {
            lock (_objetos)
            {
                object objeto;
                if (_objetos.TryGetValue(name, out objeto)) return objeto;
                XmlElement definicion;
                if (!_definiciones.TryGetValue(name, out definicion))
                    throw new InvalidOperationException("No hay un objeto definido con el nombre '" + name + "'.");
                var tipo = Type.GetType(definicion.GetAttribute("type"), true);
                var argumentos = definicion.SelectNodes("*[local-name()='constructor-arg']").Cast<XmlElement>()
                    .Select(a => a.HasAttribute("ref") ? GetObject(a.GetAttribute("ref")) : (object)a.GetAttribute("value")).ToArray();
                foreach (var constructor in tipo.GetConstructors().Where(c => c.GetParameters().Length == argumentos.Length))
                {
                    var parametros = constructor.GetParameters();
                    var valores = new object[argumentos.Length];
                    bool sirve = true;
                    for (int i = 0; i < argumentos.Length && sirve; i++)
                    {
                        var tipoParametro = parametros[i].ParameterType;
                        if (argumentos[i] is string && tipoParametro != typeof(string) && !tipoParametro.IsInstanceOfType(argumentos[i]))
                        {
                            try { valores[i] = Convert.ChangeType(argumentos[i], tipoParametro, CultureInfo.InvariantCulture); }
                            catch (Exception) { sirve = false; }
                        }
                        else
                        {
                            valores[i] = argumentos[i];
                            sirve = argumentos[i] == null ? !tipoParametro.IsValueType : tipoParametro.IsInstanceOfType(argumentos[i]);
                        }
                    }
                    if (sirve)
                    {
                        objeto = constructor.Invoke(valores);
                        _objetos[name] = objeto;
                        return objeto;
                    }
                }
                throw new InvalidOperationException("El tipo " + tipo.FullName + " del objeto '" + name + "' no tiene un constructor para sus argumentos.");
            }
        }
    }
}
