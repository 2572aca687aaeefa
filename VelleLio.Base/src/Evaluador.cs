/*
 * Builds and runs C# code at run time against the application's own assemblies, whose name prefix
 * comes from SessionManager.AssemblyDescription. ConvertStringToObject creates an entity by type
 * name from the <prefix>.Core assembly. The two Eval overloads wrap caller text in a generated
 * class and compile it with CSharpCodeProvider, referencing DLLs in the bin folder, then return
 * what its EvalCode method returns. AsignarPropiedadPorTipo emits source lines that assign a value
 * to a property path on a variable named ent. For the value it uses EscaparTexto for quoted text
 * and LiteralValor for bare bool or numeric literals.
 */
using System;
using System.Globalization;
using System.Text;
using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;
using VelleLio.Base.View;

namespace VelleLio.Base
{
    public class Evaluador
    {
        SessionManager sm = new SessionManager();
        /// <summary>
        /// Builds the assembly name &lt;prefix&gt;.Core and the type name
        /// &lt;prefix&gt;.Core.&lt;entidad&gt;, then creates that type through its public
        /// parameterless constructor. With prefix App and entidad Cliente, this loads assembly
        /// App.Core and creates App.Core.Cliente. The prefix must be non-null, because ToString is
        /// called on it.
        /// </summary>
        public static object ConvertStringToObject(string entidad)
        {
            SessionManager sm = new SessionManager();
            string assemblyDescription = sm.AssemblyDescription.ToString();
            string fullType = assemblyDescription + ".Core." + entidad;
            var objectHandle = AppDomain.CurrentDomain.CreateInstance(assemblyDescription + ".Core", fullType);
            object obj = objectHandle.Unwrap();
            return obj;
        }
        /// <summary>
        /// Compiles sExpression as the body of a parameterless method returning object, so it must
        /// be C# statements that end in a return. For example, return 1 + 2; yields the boxed int
        /// 3. Every call compiles a new assembly.
        /// </summary>
        public static object Eval(string sExpression)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            CSharpCodeProvider pr = new CSharpCodeProvider();
            CompilerParameters pms = new CompilerParameters();
            SessionManager sm = new SessionManager();
            // When no prefix is set, the default SuperADMINISTRADOR is stored on the
            // SessionManager before any reference path or using directive is built from it.
            if (sm.AssemblyDescription == null)
            {
                sm.AssemblyDescription = "SuperADMINISTRADOR";
            }
            string assemblyDescription = sm.AssemblyDescription ;
            // References are resolved as files in the bin folder under the application base
            // directory, so the <prefix>.Core, .Web and .Data DLLs must be present there for
            // compilation to succeed.
            pms.ReferencedAssemblies.Add("system.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\" + assemblyDescription + ".Core.dll");            
            pms.ReferencedAssemblies.Add(dir + @"\bin\" + assemblyDescription + ".Web.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\VelleLio.Base.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\" + assemblyDescription + ".Data.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\NHibernate.dll");
         
            StringBuilder sb = new StringBuilder("");
           
            // These using directives let the caller's text name entity, data and NHibernate types
            // without qualifying them.
            sb.Append("using System;\n");            
            sb.Append("using System.Collections;\n");
            sb.Append("using System.Collections.Generic;\n");
            sb.Append("using System.Web;\n");
            sb.Append("using System.Runtime.Serialization;\n");
            sb.Append("using System.Text;\n");
            sb.Append("using " + assemblyDescription + ".Data;\n");
            sb.Append("using VelleLio.Base;\n");
            sb.Append("using VelleLio.Base.Data;\n");
            sb.Append("using " + assemblyDescription + ".Core;\n");
            sb.Append("using System.IO;\n");
            sb.Append("using NHibernate.Cfg;\n");
            sb.Append("using NHibernate;\n");
            sb.Append("using NHibernate.Criterion;\n");
            sb.Append("using System.Reflection;\n");
            // The names CSCodeEvaler.CSCodeEvaler and EvalCode written here are the same ones
            // looked up by reflection after compiling, so they must change together.
            sb.Append("namespace CSCodeEvaler{ \n");
            sb.Append("public class CSCodeEvaler{ \n");
            sb.Append("public object EvalCode(){\n");
            sb.Append("" + sExpression + "\n");
            sb.Append("} \n");
            sb.Append("} \n");
            sb.Append("}\n");
            // The compiled class is created through its default constructor and EvalCode is
            // invoked with no arguments, and its return value is passed straight back. An
            // exception thrown by the caller's code arrives wrapped in TargetInvocationException.
            CompilerResults cr = pr.CompileAssemblyFromSource(pms, new String[] { sb.ToString() });
            Assembly a = cr.CompiledAssembly;
            object o = a.CreateInstance("CSCodeEvaler.CSCodeEvaler");
            Type t = o.GetType();
            MethodInfo mi = t.GetMethod("EvalCode");
            object s = mi.Invoke(o, null);
            return s;
        }
        /// <summary>
        /// Works like the one-argument Eval, but sExpression sits inside the namespace ahead of the
        /// generated class, while sExpression2 becomes the body of EvalCode. This overload also
        /// references System.Core and System.Runtime.Serialization and imports the JSON
        /// serialization namespace. It sets no default prefix, so AssemblyDescription must already
        /// be set before the call.
        /// </summary>
        public static object Eval(string sExpression, string sExpression2)
        {
            SessionManager sm = new SessionManager();
            string dir = AppDomain.CurrentDomain.BaseDirectory; 
            CSharpCodeProvider pr = new CSharpCodeProvider();
            CompilerParameters pms = new CompilerParameters();
            string assemblyDescription = sm.AssemblyDescription.ToString();
            
            pms.ReferencedAssemblies.Add("system.dll");
            pms.ReferencedAssemblies.Add( "System.Runtime.Serialization.dll");
            pms.ReferencedAssemblies.Add("System.Core.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\" + assemblyDescription + ".Core.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\" + assemblyDescription + ".Web.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\VelleLio.Base.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\" + assemblyDescription + ".Data.dll");
            pms.ReferencedAssemblies.Add(dir + @"\bin\NHibernate.dll");
            StringBuilder sb = new StringBuilder("");           
            sb.Append("using System;\n");            
            sb.Append("using System.Collections;\n");
            sb.Append("using System.Collections.Generic;\n");
            sb.Append("using System.Web;\n");
            sb.Append("using System.Runtime.Serialization; \n");
            sb.Append("using System.Runtime.Serialization.Json; \n");
            sb.Append("using System.Text;\n");
            sb.Append("using System.IO;\n");
            sb.Append("using System.Runtime.CompilerServices;\n");
            sb.Append("using System.Reflection;\n");
            sb.Append("using VelleLio.Base;\n");
            sb.Append("using VelleLio.Base.Data;\n");
            sb.Append("using " + assemblyDescription + ".Core;\n");
            sb.Append("using " + assemblyDescription + ".Data;\n");
            sb.Append("using NHibernate.Cfg;\n");
            sb.Append("using NHibernate;\n");
            sb.Append("using NHibernate.Criterion;\n");
            sb.Append("namespace CSCodeEvaler{ \n");
            // Text placed here is at namespace level, so it must be whole type declarations, such
            // as helper classes, and not statements.
            sb.Append("" + sExpression + "\n");
            sb.Append("public class CSCodeEvaler{ \n");
            sb.Append("public object EvalCode(){\n");
            sb.Append("" + sExpression2 + "\n");
            sb.Append("} \n");
            sb.Append("} \n");
            sb.Append("}\n");
            CompilerResults cr = pr.CompileAssemblyFromSource(pms, new String[] { sb.ToString() });
            Assembly a = cr.CompiledAssembly;
            object o = a.CreateInstance("CSCodeEvaler.CSCodeEvaler");
            Type t = o.GetType();
            MethodInfo mi = t.GetMethod("EvalCode");
            object s = mi.Invoke(o, null);
            return s;
        }

        /// <summary>
        /// Returns one generated C# assignment statement, ending in a newline, that sets a property
        /// reached from a variable named ent to dic.Value; the code this is spliced into must
        /// declare ent. The conversion is chosen from the property's type name. nivel selects the
        /// path depth: 0 uses props[x], 1 uses props[0].props[1], 2 uses
        /// props[0].props[1].props[2]. Depths 3, 4 and any other value yield an empty string.
        /// </summary>
        public static string AsignarPropiedadPorTipo(Array props, System.Reflection.PropertyInfo p,int pr,System.Collections.DictionaryEntry dic,int x,int nivel)
        {
            StringBuilder sb = new StringBuilder();
            int f = nivel;
            switch (f) 
            {
                // Suppose props holds Edad at index x, the property is Int32 and the value is 42;
                // the result is ent.Edad = Convert.ToInt32(42);. Char, String, DateTime and
                // Decimal values go inside quotes through EscaparTexto, while numeric and boolean
                // values go unquoted through LiteralValor.
                case 0:    
                    // Matching is on Type.Name, which is the CLR name such as Int32, String or
                    // Boolean; a name that matches no case adds nothing from this switch.
                    switch (p.PropertyType.Name)
                            {
                                case "char":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToChar(\"" + EscaparTexto(dic.Value) + "\");\n");
                                    break;
                                case "Char":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToChar(\"" + EscaparTexto(dic.Value) + "\");\n");
                                    break;
                                case "Int32":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToInt32(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "Int16":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToInt16(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "Int64":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToInt64(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "Int":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = (int)(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "int":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = (int)(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "Float":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = (float)(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "float":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = (float)(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "Long":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = (long)(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "long":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = (long)(" + LiteralValor(dic.Value) + ");\n");
                                    break;
                                case "string":
                                    // A string value such as say "hi" becomes (string)("say
                                    // \"hi\""), so quotes in the data cannot end the literal
                                    // early.
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = (string)(\"" + EscaparTexto(dic.Value) + "\");\n");
                                    break;
                                case "String":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = (string)(\"" + EscaparTexto(dic.Value) + "\");\n");
                                    break;
                                case "dateTime":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToDateTime(\"" + EscaparTexto(dic.Value) + "\");\n");
                                    break;
                                case "DateTime":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToDateTime(\"" + EscaparTexto(dic.Value) + "\");\n");
                                    break;
                                case "Decimal":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToDecimal(\"" + EscaparTexto(dic.Value) + "\");\n");
                                    break;
                                case "decimal":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = Convert.ToDecimal(\"" + EscaparTexto(dic.Value) + "\");\n");
                                    break;
                                case "boolean":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = " + LiteralValor(dic.Value) + "; \n");
                                    break;
                                case "Boolean":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = " + LiteralValor(dic.Value) + "; \n");
                                    break;
                                case "Bool":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = " + LiteralValor(dic.Value) + "; \n");
                                    break;
                                case "bool":
                                    sb.Append("ent." + props.GetValue(x).ToString() + " = " + LiteralValor(dic.Value) + "; \n");
                                    break;
                            }
                            // Nullable<T> has the Type.Name Nullable`1, which passes this prefix
                            // test; its value is written unquoted through LiteralValor, and an
                            // empty value takes a separate branch.
                            if (p.PropertyType.Name.Length>8 && p.PropertyType.Name.Substring(0,8) == "Nullable")
                                {
                                    sb.Append("ent." + props.GetValue(x).ToString() +  " = "+( dic.Value.ToString()==""?"(int)\"0\"" :LiteralValor(dic.Value)) +";\n");
                                }  
                break;
                // Depth 1 writes two path segments: props Cliente and Codigo with Int32 value 7
                // give ent.Cliente.Codigo = Convert.ToInt32(7);. This switch has fewer cases than
                // depth 0, with no boolean names and only the lower-case decimal.
                case 1:    
                    switch (p.PropertyType.Name)
                    {
                        case "char":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = Convert.ToChar(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "Char":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = Convert.ToChar(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "Int32":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = Convert.ToInt32(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Int16":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = Convert.ToInt16(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Int64":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = Convert.ToInt64(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Int":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = (int)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "int":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = (int)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Float":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = (float)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "float":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = (float)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Long":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = (long)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "long":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = (long)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "string":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = (string)(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "String":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = (string)(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "DateTime":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = Convert.ToDateTime(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "decimal":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + " = Convert.ToDecimal(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                    }
                    if (p.PropertyType.Name.Length > 8 && p.PropertyType.Name.Substring(0, 8) == "Nullable")
                    {
                        sb.Append("ent." + props.GetValue(x).ToString() + "." + props.GetValue(1).ToString() + " = " + (dic.Value.ToString() == "" ? "(int)\"0\"" : LiteralValor(dic.Value)) + ";\n");
                    }  
                break;
                // Depth 2 adds a third segment, props[2], and has the same type cases as depth 1.
                case 2:    
                    switch (p.PropertyType.Name)
                    {
                        case "char":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = Convert.ToChar(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "Char":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = Convert.ToChar(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "Int32":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = Convert.ToInt32(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Int16":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = Convert.ToInt16(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Int64":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = Convert.ToInt64(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Int":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = (int)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "int":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = (int)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Float":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = (float)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "float":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = (float)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "Long":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = (long)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "long":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = (long)(" + LiteralValor(dic.Value) + ");\n");
                            break;
                        case "string":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = (string)(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "String":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = (string)(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "DateTime":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = Convert.ToDateTime(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                        case "decimal":
                            sb.Append("ent." + props.GetValue(0).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " =  Convert.ToDecimal(\"" + EscaparTexto(dic.Value) + "\");\n");
                            break;
                    }
                    if (p.PropertyType.Name.Length > 8 && p.PropertyType.Name.Substring(0, 8) == "Nullable")
                    {
                        sb.Append("ent." + props.GetValue(x).ToString() + "." + props.GetValue(1).ToString() + "." + props.GetValue(2).ToString() + " = " + (dic.Value.ToString() == "" ? "Convert.ToInt32(\"0\")" : LiteralValor(dic.Value)) + ";\n");
                    }  
                break;
                // Depths 3 and 4 emit nothing, so the method returns an empty string for them.
                case 3:    
                    break;
                case 4:    
                    break;
            }
         return sb.ToString();
        }

        private static string EscaparTexto(object valor)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in valor.ToString())
            {
                if (c == '\\' || c == '"')
                    sb.Append('\\').Append(c);
                else if (c < ' ' || c == '\u0085' || c == '\u2028' || c == '\u2029')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The returned text is inserted unquoted into generated code, so only two shapes pass. A
        /// bool is normalised to lower case, so True becomes true. A number parsed in invariant
        /// culture is returned trimmed, so " -1.5e3 " becomes -1.5e3. Anything else throws
        /// FormatException, including 12,5, because NumberStyles.Float does not allow a thousands
        /// separator.
        /// </summary>
        private static string LiteralValor(object valor)
        {
            string v = valor.ToString();
            bool b;
            // bool.TryParse ignores case and surrounding white space, so TRUE and " false " are
            // both accepted.
            if (bool.TryParse(v, out b))
                return b ? "true" : "false";
            double d;
            // NaN and the infinities parse as doubles but their text is not a valid C# numeric
            // literal, so they are rejected.
            if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && !double.IsNaN(d) && !double.IsInfinity(d))
                return v.Trim();
            throw new FormatException("Valor no válido para la propiedad.");
        }
    }
}
