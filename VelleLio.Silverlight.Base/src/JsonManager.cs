using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;


namespace VelleLio.Silverlight.Base
{
    ///<summary>Ecuentra una fecha en una cadena de texto y lo convierte en data Json</summary>
    ///<Fecha>2012-09-01</Fecha>
    public static class JsonManager
    {
        ///<summary>Busca dentro de un objeto una fecha y las convierte en data sujeta a Json</summary>
        ///<param name="obj">Cadena con un json de entrada</param>
        ///<returns>regresa la cadena convertida</returns>
        public static string FixDates(string obj)
        {
            string objConv = obj;
            string objJSON = "";
            // Each "Date(" must be followed by exactly 19 characters of the form
            // "dd¬mm¬yyyy¬hh¬mm¬ss". These become milliseconds counted from 1970-01-01.
            // Example: "02¬01¬1970¬00¬00¬00" gives
            // 86400000.
            while (objConv.IndexOf("Date(") != -1)
            {
                int posicion = objConv.IndexOf("Date(") + 5;
                int largoCadena = 19;
                string claveTem = "";
                // This throws if fewer than 19 characters follow "Date(".
                string fechaC = objConv.Substring(posicion, 19);
                if (fechaC.IndexOf('¬') == -1)
                {
                    // If the text after any "Date(" lacks '¬', the untouched input is returned,
                    // and dates already converted in this call are dropped.
                    return obj;
                }
                int dd = 0;
                int mm = 0;
                int yy = 0;
                int hh = 0;
                int m = 0;
                int ss = 0;
                // Parse throws on fewer than six parts or on non-numeric parts.
                yy = Int32.Parse(fechaC.Split('¬')[2]);
                mm = Int32.Parse(fechaC.Split('¬')[1]);
                dd = Int32.Parse(fechaC.Split('¬')[0]);
                hh = Int32.Parse(fechaC.Split('¬')[3]);
                m = Int32.Parse(fechaC.Split('¬')[4]);
                ss = Int32.Parse(fechaC.Split('¬')[5]);

                // Years before 1970 give negative values.
                DateTime fecha = new DateTime(yy,mm,dd,hh,m,ss);
                claveTem = ((fecha - new DateTime(1970, 1, 1)).Ticks / 10000).ToString();
                if (string.IsNullOrEmpty(objJSON))
                {
                    objJSON = obj.Substring(0, posicion) + claveTem;
                    objConv = obj.Substring(posicion + largoCadena, (obj.Length - (posicion + largoCadena)));
                }
                else
                {
                    objJSON = objJSON + objConv.Substring(0, posicion) + claveTem;
                    objConv = objConv.Substring(posicion + largoCadena, (objConv.Length - (posicion + largoCadena)));
                }
                // The rest of the text after the last date is appended only once.
                if (objConv.IndexOf("Date(") == -1)
                {
                    objJSON += objConv;
                }
            }
            // Input with no "Date(" is returned as is.
            if (!string.IsNullOrEmpty(objJSON))
            {
                return objJSON;
            }
            else
            {
                return obj;
            }
        }
        /// <summary>
        /// Convierte un json en una instancia del tipo de dato especificado
        /// </summary>
        /// <param name="tipo">Tipo del objeto a leer el Json</param>
        /// <param name="jsonString">cadena con el Json a leer</param>
        /// <returns>objeto con el contenido del json</returns>
        public static object ConvertJsonToObject(Type tipo, string jsonString)
        {
            // The caller must cast the result to tipo. Malformed JSON throws from ReadObject.
            DataContractJsonSerializer ser = new DataContractJsonSerializer(tipo);
            MemoryStream stream1 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonString));
            object repCarga = ser.ReadObject(stream1);
            string get = System.Text.Encoding.UTF8.GetString(stream1.ToArray(), 0, stream1.ToArray().Length);
            return repCarga;
        }
        /// <summary>
        /// Convierte un objeto o lista de objetos en un Json a partir del tipo de Objeto que se tiene
        /// </summary>
        /// <param name="obj">objeto o lista de objetos</param>
        /// <returns>Un Json en textoo</returns>
        public static string ConvertObjectToJSON(object obj)
        {
            // A null obj throws here. The runtime type is used, so a derived instance is written
            // with its own contract.
            DataContractJsonSerializer ser = new DataContractJsonSerializer(obj.GetType());
            MemoryStream stream1 = new MemoryStream();
            string strMsg = string.Empty;
            using (stream1)
            {
                ser.WriteObject(stream1, obj);
                stream1.Position = 0;
                string jsonString = System.Text.Encoding.UTF8.GetString(stream1.ToArray(), 0, stream1.ToArray().Length);
                strMsg = jsonString;
            }
            return strMsg;
        }
        ///<summary>Convierte un objeto o listado de objetos en Json checando los tipos de Datos que se le están pasando</summary>
        ///<param name="obj">objeto o lista de objetos</param>
        ///<param name="tipo">tipo del objeto</param>
        ///<returns>regresa un string con el json</returns>
        public static string ConvertObjectToJSONByKnowTypes(object obj, Type tipo)
        {
            IList<Type> tiposCrearJson = new List<Type>();
            tiposCrearJson.Add(tipo);
            // tipo is registered as a known type, so instances of it held in base-typed members or
            // list items can be written.
            DataContractJsonSerializer ser = new DataContractJsonSerializer(obj.GetType(), tiposCrearJson);
            MemoryStream stream1 = new MemoryStream();
            string strMsg = string.Empty;
            using (stream1)
            {
                ser.WriteObject(stream1, obj);
                stream1.Position = 0;
                string jsonString = System.Text.Encoding.UTF8.GetString(stream1.ToArray(), 0, stream1.ToArray().Length);

                return jsonString;
            }

        }

        
    }
}
