using System;
using System.Reflection;
using System.Text;
using System.Xml.Xsl;
using System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Drawing;
using System.Text.RegularExpressions;
using Ionic.Zip;
using DataDynamics.ActiveReports;
using System.IO;
using DataDynamics.ActiveReports.Export.Xls;
using DataDynamics.ActiveReports.Export.Rtf;
using DataDynamics.ActiveReports.Export.Pdf;
using System.Management;
using System.Timers;
using System.Xml.Schema;

namespace VelleLio.Base.Utils
{
    public class Tools
    {
        /// <summary>
        /// Decodes placeholders such as "_a_" back into accented vowels and "&amp;". Null or empty
        /// input returns "".
        /// </summary>
        public static string ReemplazarCaracteres(string dato)
        {
            return !string.IsNullOrEmpty(dato)
                       ? dato.Replace("_a_", "á")
                             .Replace("_e_", "é")
                             .Replace("_i_", "í")
                             .Replace("_o_", "ó")
                             .Replace("_u_", "ú")
                             .Replace("_A_", "Á")
                             .Replace("_E_", "É")
                             .Replace("_I_", "Í")
                             .Replace("_O_", "Ó")
                             .Replace("_U_", "Ú")
                             .Replace("_amp_", "&")
                       : "";
        }

        /// <summary>
        /// Deletes the *.smgr files under SesionesActivas. Every error is swallowed, including a
        /// missing folder.
        /// </summary>
        public static void LimpiarArchivosSesiones()
        {
            try
            {
                string Ruta = (AppDomain.CurrentDomain.BaseDirectory + "SesionesActivas\\");
                string[] files = Directory.GetFiles(Ruta);
                foreach (string file in files.Where(file => File.Exists(file) && file.EndsWith(".smgr")))
                {
                    File.Delete(file);
                }
            }
            catch
            {
			}
        }

        /// <summary>
        /// Months outside 1 to 12 produce an empty string. By default the name is returned in upper
        /// case.
        /// </summary>
        public static string ObtenerMesNombre(int mes,bool mayuscula=true)
        { 
            var nombreMes="";
            switch (mes)
            {
                case 1:
                  nombreMes = "Enero";
                break;
                case 2:
                  nombreMes = "Febrero";
                break;
                 case 3:
                  nombreMes = "Marzo";
                break;
                      case 4:
                  nombreMes = "Abril";
                break;
                 case 5:
                  nombreMes = "Mayo";
                break;
                     case 6:
                  nombreMes = "Junio";
                break;
                     case 7:
                  nombreMes = "Julio";
                break;
                 case 8:
                  nombreMes = "Agosto";
                break;
                     case 9:
                  nombreMes = "Septiembre";
                break;
                case 10:
                  nombreMes = "Octubre";
                break;
                case 11:
                  nombreMes = "Noviembre";
                break;
                 case 12:
                  nombreMes = "Diciembre";
                break;
            }
            if (mayuscula)
            {
                nombreMes = nombreMes.ToUpper();
            }
            return nombreMes;
        }

        public static void ValidarXMlConXSD(string urlXml, string urlXsd, string nameSpace, string innerXML="")
        {
            XmlValidatingReader vReader = null;
            var xsc = new XmlSchemaCollection();
            try
            {
                var oFD = new XmlDocument();
                // With no resolver, external entities and DTD references are not fetched.
                oFD.XmlResolver = null;
                // When innerXML is given it takes precedence, and urlXml is ignored.
                if (string.IsNullOrEmpty(innerXML))
                {
                    oFD.Load(urlXml);
                }
                else
                {
                    oFD.InnerXml = innerXML;
                }

               string cFD = oFD.OuterXml;
                var context = new XmlParserContext(null, null, "",XmlSpace.None);
                vReader = new XmlValidatingReader(cFD, XmlNodeType.Element, context);


               
               // The schema is loaded from urlXsd under the given namespace. Validation errors
               // surface as exceptions because no ValidationEventHandler is attached.
               xsc.Add(nameSpace, urlXsd);
                vReader.ValidationType = ValidationType.Schema;
                vReader.Schemas.Add(xsc);


                // Reading to the end is what drives validation. The loop body is left empty on
                // purpose.
                while (vReader.Read())
                {

                }
            }
            catch(XmlException ex)
            {
                // Every failure is rethrown as a plain Exception that keeps only the message, so
                // callers cannot tell XML errors from schema errors by type.
                throw new Exception(ex.Message);
            }
            catch (System.Xml.Schema.XmlSchemaException ex1)
            {
                throw new Exception(ex1.Message);
            }
            catch (Exception ex2)
            {
                throw new Exception(ex2.Message);
            }
        }



        /// <summary>
        /// Matches on the simple type name. Any type not listed returns null. An empty string
        /// becomes 0 for numeric types, while a null s throws.
        /// </summary>
        public static object Parse(object s, Type tipo)
        {
            switch (tipo.Name)
            {
                case "Int32":
                case "Int":
                    // Conversion uses the current culture, so decimal separators follow the server
                    // locale.
                    return Convert.ToInt32(s.ToString() == "" ? "0" : s);
                case "Int64":
                    return Convert.ToInt64(s.ToString() == "" ? "0" : s);
                case "String":
                    return s.ToString();
                case "decimal":
                case "Decimal":
                    return Convert.ToDecimal(s.ToString() == "" ? "0" : s);

            }

            return null;
        }

        public static byte[] FileToByte(string filename)
        {
            var fi = new FileStream(filename, FileMode.Open, FileAccess.Read);
            var ret = new byte[fi.Length];
            fi.Read(ret, 0, Convert.ToInt32(fi.Length));
            fi.Close();
            return ret;
        }

        public static string GetAssemblyDescription()
        {
            var asm = Assembly.GetCallingAssembly();
            var myAttribute = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyDescriptionAttribute));

            return myAttribute.Description;
        }

        public static string GetAssemblyCopyright()
        {
            var asm = Assembly.GetCallingAssembly();
            var myAttribute = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyCopyrightAttribute));

            return myAttribute.Copyright;
        }

        public static string GetAssemblyVersion()
        {
            var asm = Assembly.GetCallingAssembly();

            var major = asm.GetName().Version.Major;
            // The minor version is formatted with at least two digits, so version 3.5 gives
            // "3.05".
            return major + "." + asm.GetName().Version.Minor.ToString("00#");
        }

        public static string GetAsseblyFileVersion()
        {
            var attribute = (AssemblyFileVersionAttribute)Assembly.GetExecutingAssembly()
                            .GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true).Single();

            // Uses the file version of this library, not the caller's, and keeps only the first
            // two parts.
            return string.Format("{0}.{1}", attribute.Version.Split('.')[0], attribute.Version.Split('.')[1]);


        }

        public static object ConvertPropertyTypeToObject(Type tipo, object value, string property)
        {
            string s = tipo.GetProperty(property).PropertyType.FullName;

            return Convert.ChangeType(value, System.Type.GetType(s));

        }

        /// <summary>
        /// Left-pads with zeros up to length. For example, ("42", 5) gives "00042". Longer input is
        /// returned unchanged.
        /// </summary>
        public static string RellenaCeros(string clave, int length)
        {
            var cantidadClave = clave.ToString().Length;
            var cveModificada = string.Empty;
            if (cantidadClave < length)
            {
                for (var i = cantidadClave; i < length; i++)
                {
                    cveModificada += "0";
                }
                return cveModificada + clave;

            }
            return clave;
        }

        public static string FormatearCadena(string cadena, int max)
        {
            if (cadena == null) return "";
            // Always returns exactly max characters, either truncated or padded on the right with
            // spaces. A null input gives "" and not padding.
            return cadena.Length > max ? cadena.Substring(0, max) : cadena.PadRight(max, ' ');

        }

        public static string StringTruncate(string cadena, int max)
        {
            return cadena.Length > max ? cadena.Substring(0, max) : cadena;
        }

        public static object ConvertStringToObject(string assembly, string entidad)
        {
            var assemblyName = assembly + "." + entidad;

            var o = AppDomain.CurrentDomain.CreateInstance(assembly, assemblyName);
            var inst = o.Unwrap();
            return inst;
        }

        /// <summary>
        /// Despite the name, this only returns numero copies of caracter, and the caller prefixes
        /// them. Zero or a negative numero gives "".
        /// </summary>
        public static string PadLeft(int numero,char caracter)
        {
            string constante = "";
            for (var i = 0; i < numero; i++)
            {
                constante += caracter;
            }
            return constante;
        }

        public static string PadLeft(int numero, string caracter)
        {
            string constante = "";
            for (var i = 0; i < numero; i++)
            {
                constante += caracter;
            }
            return constante;
        }

        public static string GetStringResource(string assemblyName, string resource)
        {
            Assembly assembly = Assembly.Load(assemblyName);
            return GetStringResource(assembly, resource);
        }

        public static string QuitarPrentesis(string campo)
        {
            if(campo!=null && campo.IndexOf('(') != -1 && campo.IndexOf(')') != -1)
            {
                int inicio = campo.IndexOf('(');
                int fin = campo.LastIndexOf(')');
                // Removes everything from the first "(" to the last ")" and replaces it with one
                // space. For "Total (neto) MXN" the result is "Total  MXN", with two spaces.
                campo = campo.Substring(0, inicio) + " " +campo.Substring(fin + 1, campo.Length - campo.Substring(0, fin + 1).Length);
            }
            return campo;
        }

        public static string GetStringResource(Assembly assembly, string resource)
        {
            string result = string.Empty;
            var r = new StreamReader(assembly.GetManifestResourceStream(resource));
            result = r.ReadToEnd();
            return result;
        }

        public static IList<object> GetDynamicObjects(ArrayList objetos, string[] Props, string nombreObjeto)
        {
            var datos = new StringBuilder();

            var lista = new List<object>();

            // An empty input returns an empty list, and no class is compiled.
            if (objetos.Count > 0)
            {

                // The class is built once per call and then reused for every row.
                var obj = CreateClassDynamic(Props,nombreObjeto);

                for (var j = 0; j < objetos.Count; j++)
                {
                    var d = Activator.CreateInstance(obj.GetType());

                    for (var i = 0; i < Props.Length; i++)
                    {
                        var propiedad = Props.GetValue(i).ToString();

                        // Each row must be an object[] whose values follow the same order as
                        // Props. A shorter row throws IndexOutOfRangeException.
                        var valor = ((object[]) objetos[j])[i];

                        d.GetType().GetProperty(propiedad).SetValue(d, valor, null);
                    }
                    lista.Add(d);
                }
            }
            return lista;
        }

        public static IList<object> GetDynamicObjects(List<object> objetos, string[] Props, string nombreObjeto)
        {
            var datos = new StringBuilder();

            var lista = new List<object>();

            if (objetos.Count > 0)
            {

                var obj = CreateClassDynamic(Props, nombreObjeto);

                for (var j = 0; j < objetos.Count; j++)
                {
                    var d = Activator.CreateInstance(obj.GetType());

                    for (var i = 0; i < Props.Length; i++)
                    {
                        var propiedad = Props.GetValue(i).ToString();

                        var valor = ((object[])objetos[j])[i];

                        d.GetType().GetProperty(propiedad).SetValue(d, valor, null);
                    }
                    lista.Add(d);
                }
            }
            return lista;
        }

        public static string EmpaquetarZIP(IList<string> archivos,string rutaZIP,string nombreZIP)
        {
            // Duplicate paths are added only once. All entries go to the archive root, so two
            // different files with the same name would collide inside the zip.
            GC.Collect();
            var zipFile = new ZipFile();
            IList<string> arch = new List<string>();
  
            foreach (var archivo in archivos)
            {
                if (!arch.Contains(archivo))
                {
                    zipFile.AddFile(archivo, "");
                    arch.Add(archivo);                    
                }
            }

            // Any existing archive with the same name is deleted before saving.
            if(File.Exists(rutaZIP+nombreZIP))
	        {
		         File.Delete(rutaZIP+nombreZIP);
	        }

            zipFile.Save(rutaZIP + nombreZIP);
            zipFile.Dispose();
            return rutaZIP + nombreZIP;
        }

        public static string ObtenerNombreArchivoHoy()
        {
           var dtHoy = DateTime.Now;
           // Builds a sortable local timestamp, for example 20240305_091502. Calls within the same
           // second give the same name.
           return string.Format("{0}{1}{2}_{3}{4}{5}", dtHoy.Year.ToString(), (dtHoy.Month.ToString("0#")), (dtHoy.Day.ToString("0#")), dtHoy.Hour.ToString("0#"), (dtHoy.Minute.ToString("0#")), (dtHoy.Second.ToString("0#")));

        }

        public static object CreateClassDynamic(string[] Props, string nombreObjeto)
        {
            #region Código CSharp Creación de Clase Dinámica

            var property = new StringBuilder();
            property.Append("[DataContract] \n");
            property.Append("public class " + nombreObjeto + " {\n");
            for (var i = 0; i < Props.Length; i++)
            {
                var propiedad = Props.GetValue(i).ToString();
                property.Append("private dynamic _" + propiedad + ";\n");
                property.Append("[DataMember] \n");
                property.Append("public dynamic " + propiedad + " {\n");
                property.Append("get{ return _" + propiedad + "; }\n");
                property.Append("set{ _" + propiedad + " = value; }\n");
                property.Append("}\n");
            }
            property.Append("public " + nombreObjeto + "(){ }\n");
            property.Append("}\n");

            // Builds C# source for a class with one dynamic property per name in Props, compiles
            // it through Evaluador, and returns one instance. Property names and nombreObjeto must
            // be valid C# identifiers.
            object obj = Evaluador.Eval(property.ToString(), string.Format("return new {0}();", nombreObjeto));
            return obj;

            #endregion

        }

        public static List<T> EnumToList<T>()
                {
                    Type enumType = typeof(T);

                    // Can't use generic type constraints on value types,
                    // so have to do check like this
                    if (enumType.BaseType != typeof(Enum))
                        throw new ArgumentException("T must be of type System.Enum");

                    Array enumValArray = Enum.GetValues(enumType);
                    List<T> enumValList = new List<T>(enumValArray.Length);

                    // The loop casts each value to int, so enums with a different underlying type
                    // throw InvalidCastException.
                    foreach (int val in enumValArray)
                    {
                        enumValList.Add((T)Enum.Parse(enumType, val.ToString()));
                    }

                    return enumValList;
                }
        public XmlDocument TransformarXMLconXSLT(XmlDocument xml, string resource)
        {
            var xOut = new XmlDocument();
            var myXslTrans = new XslCompiledTransform();

            // The XSLT is read from an embedded resource in the assembly that calls this method,
            // not from this library.
            var reader = XmlReader.Create(new StringReader(GetStringResource(Assembly.GetCallingAssembly(), resource)));
            myXslTrans.Load(reader);
            var op = new MemoryStream();
            myXslTrans.Transform(xml, null, op);
            op.Position = 0;
            var longitud = op.Length;
            var strRead = new StreamReader(op, Encoding.UTF8);
            strRead.BaseStream.Position = 0;
            var r2 = strRead.ReadToEnd();

            // The transform output is wrapped as Base64 of its UTF-16 bytes inside a single <xml>
            // element. Callers must decode with Encoding.Unicode and not UTF8.
            xOut.LoadXml("<xml>" + Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(r2.ToString())) + "</xml>");
            return xOut;
        }

        public static XmlDocument StringToXMLParse(string strXml)
        {
            XmlDocument xResult = new XmlDocument();
            xResult.XmlResolver = null;
            byte[] btResto = Encoding.UTF8.GetBytes(strXml);
            MemoryStream msResto = new MemoryStream(btResto);
            msResto.Flush();
            msResto.Position = 0;
            xResult.Load(msResto);
            msResto.Close();
            msResto = null;
            return xResult;
        }
		
        public static DateTime ConvertirFechaSinHora(DateTime fecha){
		  return new DateTime(fecha.Year, fecha.Month, fecha.Day);
		}

        public static ActiveReport ParametrizarRpt(string strRutaFormatoImpresion, object lista, bool mostrarControles=true, IList<Parameter> param=null)
        {
            var strPath = Convert.ToString(AppDomain.CurrentDomain.BaseDirectory);

            var report = new ActiveReport();
            if(param!=null)
            {                
                foreach (var parameter in param)
                {                    
                    // Each parameter is registered under its own key.
                    report.AddNamedItem(parameter.Key, parameter.Value);
                }
            }
            report.AddNamedItem("mostrarControles", mostrarControles);
            report.AddScriptReference(strPath + "\\bin\\SuperADMINISTRADOR.Core.dll");
            report.AddScriptReference(strPath + "\\bin\\VelleLio.Base.dll");

            // The ".rpx" extension is appended here, so callers pass the path without it.
            var xrdInfo = XmlReader.Create(strRutaFormatoImpresion + ".rpx");

            report.LoadLayout(xrdInfo);
            report.DataSource = lista;
            // Run(false) renders the report right away, so the layout file and the data source
            // must already be set.
            report.Run(false);

            return report;
        }

        public static Array ConvertirStringAArreglo(string cadena)
        {
            return cadena.Split('|');
        }


        public static byte[] ConvertirBytesDesdeImagen(Image imageIn)
        {
            var ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
            return ms.ToArray();
        }

        public static Image CrearImagenDesdeBytes(byte[] byteArrayIn)
        {
            var ms = new MemoryStream(byteArrayIn);
            var returnImage = Image.FromStream(ms);
            return returnImage;
        }

        public static T Clonar<T>(T source)
        {
            // Copies every readable and writable property recursively. Strings and value types are
            // assigned as they are, without recursion.
            var nuevaEntidad = (T)Activator.CreateInstance(source.GetType());

            foreach (var propInfo in source.GetType().GetProperties())
            {
                if (propInfo.GetGetMethod() != null && propInfo.GetSetMethod() != null)
                {
                    // "Item" is the indexer. Its getter takes an index, so elements are copied one
                    // by one through Count and Add and not as a single value.
                    if (propInfo.Name != "Item")
                    {
                        object valor;
                        valor = propInfo.GetGetMethod().Invoke(source, new object[] { });


                        // A null value is assigned as is, without recursion. An object graph with
                        // cycles recurses without end.
                        if (valor != null && !(valor is string) && !valor.GetType().IsValueType)
                        {
                            valor = Clonar(valor);
                        }

                        propInfo.GetSetMethod().Invoke(nuevaEntidad, new object[] { valor });
                    }
                    else
                    {
                        // This branch needs the type to expose a Count property and an Add method.
                        // Add is called on the new instance, so items are appended to whatever its
                        // constructor already put in the list.
                        var count = (int)propInfo.ReflectedType.GetProperty("Count").GetGetMethod().Invoke(source, new object[] { });

                        for (var i = 0; i < count; i++)
                        {
                            var valor = propInfo.GetGetMethod().Invoke(source, new object[] { i });

                            if (valor != null)
                            {
                                valor = Clonar(valor);
                            }

                            propInfo.ReflectedType.GetMethod("Add").Invoke(nuevaEntidad, new[] { valor });
                        }
                    }
                }
            }
            return nuevaEntidad;
        }

        public static void SetearValorPropiedad(string propiedad, object fuente, object valor)
        {
            if (propiedad.IndexOf('.') != -1)
            {
                var si = fuente.GetType().GetProperty(propiedad.Split('.')[0]).GetValue(fuente, null);
                if (si == null)
                {
                    var pi2 = fuente.GetType().GetProperty(propiedad.Split('.')[0]);
                    pi2.SetValue(fuente, Activator.CreateInstance(fuente.GetType().GetProperty(propiedad.Split('.')[0]).PropertyType), null);
                    si = fuente.GetType().GetProperty(propiedad.Split('.')[0]).GetValue(fuente, null);
                }
                SetearValorPropiedad(propiedad.Substring(propiedad.IndexOf('.') + 1, (propiedad.Length - propiedad.IndexOf('.')) - 1), si, valor);
            }
            else
            {
                fuente.GetType().GetProperty(propiedad).SetValue(fuente, valor, null);
            }

        }

        public static Type ObtenerTipoPropiedad(string propiedad, object fuente)
        {
            Type tipo=null;

            if (propiedad.IndexOf('.') != -1)
            {
                var si = fuente.GetType().GetProperty(propiedad.Split('.')[0]).GetValue(fuente, null);
                if (si == null)
                {
                    var pi2 = fuente.GetType().GetProperty(propiedad.Split('.')[0]);
                    pi2.SetValue(fuente, Activator.CreateInstance(fuente.GetType().GetProperty(propiedad.Split('.')[0]).PropertyType), null);
                    si = fuente.GetType().GetProperty(propiedad.Split('.')[0]).GetValue(fuente, null);
                }
                tipo=ObtenerTipoPropiedad(propiedad.Substring(propiedad.IndexOf('.') + 1, (propiedad.Length - propiedad.IndexOf('.')) - 1), si);
            }
            else
            {
                tipo = fuente.GetType().GetProperty(propiedad).PropertyType;
            }
            return tipo;
        }

        public static string ObtenerFechaHoraActualizacion()
        {
            var ruta = AppDomain.CurrentDomain.BaseDirectory.ToString() + "bin/SuperADMINISTRADOR.Web.dll";
            // hh with tt gives a 12-hour clock, and the AM/PM marker follows the current culture.
            // The double space is part of the output.
            return File.GetLastWriteTime(ruta).ToString("dd/MM/yyyy  hh:mm:ss tt");
        }

        public static void TimerUnaSolaVez(int milisegundos, EventHandler callback)
        {
            // The timer stops itself on the first tick, so the callback runs once, on a
            // thread-pool thread.
            var timer = new System.Timers.Timer { Interval = milisegundos };

            timer.Elapsed += (s, a) =>
            {
                timer.Stop();
                if (callback != null)
                {
                    callback(s, a);
                }
            };

            timer.Start();
        }

        /// <summary>
        /// Expects the fixed format dd?MM?yyyy, for example "25/12/2023", where any separator
        /// character works. Shorter input throws.
        /// </summary>
        public static DateTime convertirStringToDateTime(string fecha){
		  int da = Convert.ToInt32(fecha.Substring(0,2));
		  int mo = Convert.ToInt32(fecha.Substring(3,2));
          int an = Convert.ToInt32(fecha.Substring(6,4));
		  return new DateTime(an,mo,da );
		}

        /// <summary>
        /// Mirrors source into destination. Both paths must end with "\\" because names are joined
        /// by plain concatenation. It always returns an empty string.
        /// </summary>
        public static string UpdateDirectory(string source, string destination, bool overwrite = true)
        {
            // Check for Files in Directory
            if (!(Directory.GetFiles(source).Length.Equals(0)))
            {
                UpdateDirectoryFiles(source, destination, overwrite);
            }

            // Loop each sub-directory
            var directories = Directory.GetDirectories(source);
            foreach (var direc in directories)
            {
                var subDirectoriArray = direc.Split('\\');
                // The last path segment is the folder name. For "C:\src\img" that gives "img\",
                // which is appended to destination, so destination must end with a backslash.
                var subDirectori = subDirectoriArray[direc.Split('\\').Length - 1] + "\\";
                var subDirec = destination + subDirectori;

                // If the destination sub-directory is missing, create it
                if (!Directory.Exists(subDirec))
                {
                    Directory.CreateDirectory(subDirec);

                }

                // If there are files within the sub-directory, copy them to their respective sub-directory.
                if (!(Directory.GetFiles(direc).Length.Equals(0)))
                {
                    // Files in subfolders are copied with the overwrite value the caller passed.
                    UpdateDirectoryFiles(direc, subDirec, overwrite);
                }

                // If the current directory has sub directories then run this method again for each sub-directory
                if (!(Directory.GetDirectories(direc).Length.Equals(0)))
                {
                    // The recursive call passes the overwrite argument on to deeper levels.
                    UpdateDirectory(direc, subDirec, overwrite);
                }
            }
            return "";
        }

        /// <summary>
        /// Nothing is copied if the destination folder does not exist. The caller has to create it
        /// first.
        /// </summary>
        public static void UpdateDirectoryFiles(string source, string destination, bool overwrite = true)
        {
            // Check the existence of the destination folder
            if (Directory.Exists(destination))
            {
                var destFiles = Directory.GetFiles(destination);
                // Get and loop the files
                if (Directory.GetFiles(source).Length > 0)
                {
                    foreach (var file in Directory.GetFiles(source))
                    {
                        var archivoArray = file.Split('\\');
                        var archivo = archivoArray[file.Split('\\').Length - 1];
                        // This takes the text after the first dot. A name without a dot gives an
                        // empty extension. For "a.b.db" the result is "b", so the filter
                        // only looks at the first extension.
                        var extension = archivo.Split('.').Length > 1 ? archivo.Split('.')[1] : "";
                        // Files whose first extension is db, scc or vssscc are never copied.
                        if (extension != "db" && extension != "scc" && extension!="vssscc")
                        {
                            if (overwrite)
                            {
                                if (!File.Exists(destination + archivo))
                                {
                                    File.Copy(file, destination + archivo);
                                }
                                else
                                {
                                    // When source and destination are the same file, the copy is
                                    // skipped.
                                    if (file != destination + archivo)
                                    {
                                        File.Copy(file, destination + archivo, true);
                                    }
                                }

                            }
                            else
                            {
                                if (!File.Exists(destination + archivo))
                                {
                                    File.Copy(file, destination + archivo);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static IList<string> ObtenerIdDiscosDuros()
        {
            var disquetes = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            IList<string> idsDiscos = new List<string>();
            foreach (ManagementObject cpu in disquetes.Get())
            {
                // Each serial has its surrounding whitespace trimmed, so the values compare equal
                // to the unpadded literals. A null SerialNumber throws here and is then caught by
                // EsDesarrollo.
                idsDiscos.Add(cpu.GetPropertyValue("SerialNumber").ToString().TrimEnd().TrimStart());
            }
            return idsDiscos;
        }

        /// <summary>
        /// Returns true only when a disk serial matches one of the listed values. Any WMI failure
        /// is swallowed and yields false.
        /// </summary>
        public static bool EsDesarrollo()
        {
            try
            {
                var idsSerialDisquetes = ObtenerIdDiscosDuros();
                foreach (var id in idsSerialDisquetes)
                {
                    switch (id)
                    {
                        case "W381AE02":
                        case "W38275H1":
                        case "W381E1QV":
                            return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static string quitarCodigoHTML(string cadena)
        {
            // Strips tags with a regular expression and then decodes only the entities listed
            // below. Other entities are left as they are.
            cadena = Regex.Replace(cadena, @"</?\w+((\s+\w+(\s*=\s*(?:"".*?""|'.*?'|[^'"">\s]+))?)+\s*|\s*)/?>", string.Empty);
            cadena = cadena.Replace("&aacute;", "á").Replace("&eacute;", "é").Replace("&iacute;", "í").Replace("&oacute;", "ó").Replace("&uacute;", "ú");
            cadena = cadena.Replace("\t", " ").Replace("\n", " ").Replace("&nbsp;", " ");
            return cadena;
        }

        public static string LeerArchivo(string ruta)
        {
            var texto = "";
            if (File.Exists(ruta))
            {                
                // Encoding.Default is the machine's ANSI code page, so the result depends on the
                // server. A missing file gives "".
                StreamReader sr = new StreamReader(ruta, Encoding.Default);
                texto= sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }

            return texto;
        }
		
    }
}
