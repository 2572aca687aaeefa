using System;
using System.Reflection.Emit;
using System.Threading;
using System.Reflection;

namespace VelleLio.Silverlight.Base
{
    /// <summary>
    ///     Evalua Codigo apartir de una expresion
    /// </summary>
    public class Evaluador
    {
        /// <summary>
        ///     Crea una clase con las propiedades definidas y permite asignarles valor a sus propiedades
        /// </summary>
        /// <param name="newTypeName">Nombre de la clase</param>
        /// <param name="props">listado de propiedades en string separadas por comas</param>
        /// <param name="propertyType">Tipo de las propiedades generadas</param>
        /// <returns>Regresa un tipo de dato con el que se puede definir variables de ese tipo</returns>
        public static System.Type CrearClaseDinamica(string newTypeName,string[] props,System.Type propertyType)
        {
            // Each call defines a new in-memory assembly named "tmpAssembly", so two calls with
            // the same newTypeName return two distinct types.
            AssemblyName an = new AssemblyName("tmpAssembly");
            AppDomain domain = Thread.GetDomain();
            AssemblyBuilder assBuilder = domain.DefineDynamicAssembly(an, AssemblyBuilderAccess.Run);
            ModuleBuilder moduleBuilder = assBuilder.DefineDynamicModule("tmpModule");
            TypeBuilder typeBuilder = moduleBuilder.DefineType(newTypeName, TypeAttributes.Public);
            
            // Null or empty names are skipped, but a null props array throws here.
            foreach (string fld in props)
            {
                if(!string.IsNullOrEmpty(fld))
                {
                    // The backing field is "_" plus the property name, so a property "Total" is
                    // stored in the private field "_Total".
                    FieldBuilder fieldBuilder = typeBuilder.DefineField("_" + fld, propertyType, FieldAttributes.Private);

                    PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(
                        fld,
                        PropertyAttributes.None,
                        propertyType,
                        new Type[] { propertyType });

                    // The accessors use the get_/set_ names and are attached below with
                    // SetGetMethod/SetSetMethod so that reflection sees a normal read/write
                    // property.
                    MethodAttributes getSetAttr = MethodAttributes.Public | MethodAttributes.HideBySig;

                    MethodBuilder getMethodBuilder = typeBuilder.DefineMethod(
                        "get_" + fld, getSetAttr,
                        propertyType, null);

                    ILGenerator getILGen = getMethodBuilder.GetILGenerator();
                    // Getter body: load this, read the backing field, return it.
                    getILGen.Emit(OpCodes.Ldarg_0);
                    getILGen.Emit(OpCodes.Ldfld, fieldBuilder);
                    getILGen.Emit(OpCodes.Ret);

                    MethodBuilder methodBuilder = typeBuilder.DefineMethod("set_" + fld,
                        getSetAttr, null, new Type[] { propertyType });

                    ILGenerator setILGen = methodBuilder.GetILGenerator();
                    // Setter body: load this and the incoming value, store the value in the
                    // backing field.
                    setILGen.Emit(OpCodes.Ldarg_0);
                    setILGen.Emit(OpCodes.Ldarg_1);
                    setILGen.Emit(OpCodes.Stfld, fieldBuilder);
                    setILGen.Emit(OpCodes.Ret);

                    propertyBuilder.SetGetMethod(getMethodBuilder);
                    propertyBuilder.SetSetMethod(methodBuilder);
                }
            }
           
            // CreateType seals the type, so no members can be added afterwards. With no
            // constructor defined, a public parameterless one is supplied, so
            // Activator.CreateInstance works on the result.
            return typeBuilder.CreateType();
        }
      
       
       
    }
}
