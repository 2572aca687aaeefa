/*
 * Turns objects, enums, lists and hand-built fragments into JSON-style response text, and turns
 * JSON back into objects. The serializer-based converters write the object through
 * DataContractJsonSerializer into a MemoryStream and decode the bytes as UTF-8. When a root id is
 * given, they wrap the result by string concatenation, with the root id inserted as written,
 * unquoted and unescaped. Other helpers build the text by hand. ConvertObjectToJSONByKnowTypes
 * depends on ConvertStringToObject, which reads the assembly name from SessionManager to find the
 * known type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using Microsoft.CSharp.RuntimeBinder;

namespace VelleLio.Base.View
{
    #region Clases para generar objetos JSon

    #region Manejadores de JSon
    public static class JsonManager
    {
        public static Object ConvertPropertyTypeToObject(Type tipo, Object value, string property)
        {
            // The declared type is looked up by full name only, so Type.GetType resolves it only
            // from the calling assembly or the core library.
            string tipoPropiedad = tipo.GetProperty(property).PropertyType.FullName;
            return Convert.ChangeType(value, Type.GetType(tipoPropiedad));
        }

        public static DescriptionAttribute[] ExtraerAtributo(PropertyInfo prop)
        {
            // Inherit is false, so only attributes declared directly on this property are
            // returned; with none, the array is empty.
            DescriptionAttribute[] _Attribute = (DescriptionAttribute[])prop.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return _Attribute;
        }

        public static string ConvertObjectToJSON(Object obj, string rootId = "")
        {
            // Arguments are known types, max graph items, ignore extension data, surrogate, and
            // always emit type info; DateTimeSurrogate is plugged in for dates and the item limit
            // is raised to int.MaxValue.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType(), null, int.MaxValue, false, new DateTimeSurrogate(), false);
            MemoryStream ms = new MemoryStream();
            string responseString = string.Empty;

            using (ms)
            {
                serializer.WriteObject(ms, obj);
                ms.Position = 0;
                string preResponse = Encoding.UTF8.GetString(ms.ToArray());

                // Todos los Json deben tener un ID Raiz...
                responseString = string.IsNullOrEmpty(rootId) ? preResponse : "{ " + rootId  +": " +  preResponse +  "}";
            }

            // With rootId "data" and an object serializing to [1,2], the result is "{ data:
            // [1,2]}"; an empty or null rootId returns the bare serializer output.
            return responseString;
        }

        /// <summary>
        /// Extension form usable on any object; passing "" gives the unwrapped serializer output.
        /// </summary>
        public static string ToJSON(this Object obj, string rootId)
        {
            return ConvertObjectToJSON(obj, rootId);
        }

        /// <summary>
        /// The argument is bound at run time and needs Count and an integer indexer; each element's
        /// public properties become string-valued pairs, e.g. Id=5, Name=null gives
        /// {"Id":"5","Name":""}.
        /// </summary>
        public static string ConvertDynamicToJSON(dynamic obj)
        {
            // Convierte un objeto Dinámico a Json sin Data Contract.
            if (obj == null)
                return "";            
            string responseString = "[";
            var i = 0;
            while (i < obj.Count)
            {
                responseString += "{";
                foreach (PropertyInfo oProperty in obj[i].GetType().GetProperties())
                {
                    string _key = oProperty.Name;
                    var _result = oProperty.GetValue(obj[i], null);
                    responseString += string.Format("\"{0}\":\"{1}\",", _key, _result == null ? "" : HttpUtility.JavaScriptStringEncode(_result.ToString()));
                }
                // Drops the comma left after the last property pair before the object is closed.
                responseString = responseString.Substring(0, responseString.Length - 1);
                responseString += "},";
                i = i + 1;
            }

            // With Count 0 the text is still "[", which has no trailing comma, so the result is
            // "[]".
            if (responseString.EndsWith(","))
                responseString = responseString.Substring(0, responseString.Length - 1);
            responseString += "]";
            return responseString;
        }

        public static string ConvertObjectToJSON(Object obj, string rootId, bool successFlag)
        {
            // Uses the default serializer, without the date surrogate or the raised item limit of
            // the other overload.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream ms = new MemoryStream();
            string responseString = string.Empty;

            using (ms)
            {
                serializer.WriteObject(ms, obj);
                ms.Position = 0;
                string preResponse = Encoding.UTF8.GetString(ms.ToArray());

                // Todos los Json deben tener un ID Raiz...
                responseString = string.IsNullOrEmpty(rootId) ? preResponse : "{success: " + (successFlag ? "true, " : "false, ") + rootId + ": " + preResponse + "}";
            }

            return responseString;
        }

        public static String CreateJSONMessage(bool successs, String message, String parameters)
        {
            // bool.ToString gives "True" or "False", so it is lowercased to read as a script
            // literal. The message goes inside single quotes, escaped. Any parameters are appended
            // raw after a comma.
            string JSONMessage = "{success: " + successs.ToString().ToLower() + ", message: '" + HttpUtility.JavaScriptStringEncode(message) + "'" + ((String.IsNullOrEmpty(parameters) == true) ? "}" : "," + parameters + "}");
            return JSONMessage;
        }

        public static string CreateJSONObjectWithMessage(string rootId, string JSONObject)
        {
            // The fragment is inserted as given, e.g. rootId "item" and "{...}" give "{ item:
            // {...}, success: true}".
            string JSONMessage = "{ " + rootId + ": " + JSONObject + ", success: true" + "}";
            return JSONMessage;

        }

        public static string CreateJSONMessageWithRows(string rootId, String JSONObject, int totalRows)
        {
            // With rootId "items", "[...]" and 42 the result is "{ items: [...], success: true ,
            // totalCount: 42}".
            string JSONMessage = "{ " + rootId + ": " + JSONObject + ", success: true " + ", totalCount: " + totalRows + "}";
            return JSONMessage;
        }

        public static string EnumToJsonString(Type type, string root)
        {            
            // Enum.GetValues yields one entry per declared name, so two names sharing a number
            // make Dictionary.Add throw on the second.
            var entradasEnum = Enum.GetValues(type); //obtenemos el número de elementos del enumerado
            var enumT = new Dictionary<int, string>();
            string name;
            foreach (var item in entradasEnum)
            {
                name = Enum.GetName(type, item); //obtenemos la cadena de la casilla
                // The key is the numeric value via the "D" format, and the value is the
                // Description text or the name; DataContractJsonSerializer writes the dictionary
                // as an array of {"Key":n,"Value":"text"} objects.
                enumT.Add(Convert.ToInt32(Enum.Format(type, item, "D")), StringValueOf((Enum)Enum.Parse(type, name)));
                //agregamos la EnumeracionItem seguida de un elemento Dictionary(valor de la enumeracionItem, descripción del enumerado)
            }
            return ConvertObjectToJSON(enumT, root);
        }

        public static string StringValueOf(Enum value)
        {
            // The field is found by the value's name, so the Description attribute is read from
            // that enum member.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return value.ToString();
            }
        }

        // Handles Json decoding...

        public static Object ConvertJsonToObject(Type tipo, string jsonString)
        {
            // Reads the UTF-8 bytes of the string back into an instance of the given type; the
            // serializer throws if the text does not match the type's contract.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(tipo);
            MemoryStream mem = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            var result = serializer.ReadObject(mem);
            Encoding.UTF8.GetString(mem.ToArray());
            return result;
        }

        // Handles Json Encoding with Known types...

        public static string ConvertObjectToJSONByKnowTypes(Object obj, string rootId, string entidad)
        {
            // A throwaway instance of the named entity is created only to obtain its runtime type
            // as the single known type.
            IList<Type> lista = new List<Type>();
            lista.Add(ConvertStringToObject(entidad).GetType());
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType(), lista);
            MemoryStream ms = new MemoryStream();
            string responseString = string.Empty;

            using (ms)
            {
                serializer.WriteObject(ms, obj);
                ms.Position = 0;
                string preResponse = Encoding.UTF8.GetString(ms.ToArray());

                // Todos los Json deben tener un ID Raiz...
                responseString = string.IsNullOrEmpty(rootId) ? preResponse : "{ " + rootId + ": " + preResponse + "}";
            }

            return responseString;
        }

        // Convierte un Hash Table con String para generar Objetos Json.

        public static string BuildGenericJson(string entidad, Hashtable properties)
        {
            string responseString = string.Empty;

            // Keys are wrapped in single quotes and values are appended raw with ToString; for
            // entidad "user" and {id:5} the result is "{user:{'id':5} }", in Hashtable order,
            // which is not defined.
            responseString = "{" + entidad + ":{";
            foreach (DictionaryEntry propiedad in properties)
            {
                responseString = responseString + "'" + propiedad.Key.ToString() + "':" + propiedad.Value.ToString() + ",";
            }
            // Removemos el último Elemento de la lista...
            responseString = responseString.Substring(0, responseString.Length - 1);
            responseString += "} }";
            return responseString;
        }

        // Dada una Entidad me Generá un Objeto Genérico de .NET...
        // El Assembly se toma de la sesión; por defecto es SuperADMINISTRADOR.

        public static object ConvertStringToObject(string entidad)
        {
            SessionManager varSession = new SessionManager();
            // When the session has no assembly description, a fixed default name is assigned on
            // this SessionManager instance before it is used.
            if (varSession.AssemblyDescription == null)
            {
                varSession.AssemblyDescription = "SuperADMINISTRADOR";
            }

            string assembly = varSession.AssemblyDescription.ToString();
           
            string nameSpace = assembly + ".Core." + entidad;
            // For assembly "X" and entidad "Cliente" this creates type "X.Core.Cliente" from
            // assembly "X.Core" through its parameterless constructor.
            System.Runtime.Remoting.ObjectHandle handle = System.AppDomain.CurrentDomain.CreateInstance(assembly + ".Core", nameSpace);
            object o = handle.Unwrap();
            return o;
        }

        /*
         * Handles The JSon Creation if lists of mixed objects...
         * 
         * */

        public static string ConvertListToJSONByKnowTypes(IList list, string rootId)
        {
            IList<Type> lista = new List<Type>();
            // Every element's runtime type is registered so mixed element types can be serialized;
            // repeated types are added more than once.
            for (int i = 0; i < list.Count; i++)
            {
                lista.Add(list[i].GetType());
            }
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(list.GetType(), lista);
            MemoryStream ms = new MemoryStream();
            string responseString = string.Empty;

            using (ms)
            {
                serializer.WriteObject(ms, list);
                ms.Position = 0;
                string preResponse = Encoding.UTF8.GetString(ms.ToArray());

                // Todos los Json deben tener un ID Raiz...
                responseString = string.IsNullOrEmpty(rootId) ? preResponse : "{ " + rootId + ": " + preResponse + "}";
            }

            return responseString;
        }

        /// <summary>
        /// Rellena una cadena con ceros a la izquierda.
        /// </summary>
        /// <param name="clave"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string RellenaCeros(string clave, int length)
        {
            // For "42" with length 5 the loop adds three zeros, giving "00042"; a string already
            // at or beyond length is returned unchanged.
            int n = clave.ToString().Length;
            string ceros = string.Empty;
            if (n < length)
            {
                for (int i = n; i < length; i++)
                {
                    ceros = ceros + "0";
                }
                return ceros + clave;
            }
            else
            {
                return clave;
            }
        }

    }
    #endregion

    #endregion
}
