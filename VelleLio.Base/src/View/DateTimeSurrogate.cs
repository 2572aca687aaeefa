/*
 * Data contract surrogate that leaves types and deserialized objects unchanged and marks DateTime
 * values as UTC while serializing. A bare DateTime is returned with its Kind set to Utc. For any
 * other object, its writable DateTime and nullable DateTime properties are rewritten in place the
 * same way. The import hooks return null.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.CodeDom;
using System.Collections.ObjectModel; 

namespace VelleLio.Base.View
{
	public class DateTimeSurrogate : IDataContractSurrogate
	{
		public object GetCustomDataToExport(Type clrType, Type dataContractType)
		{
			return null;
		}

		public object GetCustomDataToExport(MemberInfo memberInfo, Type dataContractType)
		{
			return null;
		}

		public Type GetDataContractType(Type type)
		{
			return type;
		}

		public object GetDeserializedObject(object obj, Type targetType)
		{
			return obj;
		}

		public void GetKnownCustomDataTypes(Collection<Type> customDataTypes)
		{
		}

		public object GetObjectToSerialize(object obj, Type targetType)
		{
			if (obj != null && obj.GetType() == typeof(DateTime))
			{
				DateTime d = (DateTime)obj;
				// SpecifyKind changes only the Kind flag and keeps the ticks, so a local 10:00
				// stays 10:00 but is labeled UTC.
				return DateTime.SpecifyKind(d, DateTimeKind.Utc);
			}
			else
			{
				if (obj == null)
				{
					return null;
				}
				else
				{
					var properties = from p in obj.GetType().GetProperties()
									 where (p.PropertyType == typeof(DateTime) || p.PropertyType == typeof(DateTime?)) && p.CanWrite
									 select p;

					// Sets the properties on the object passed in rather than on a copy.
					properties.ToList().ForEach(p =>
					{
						var v = p.GetValue(obj, null);

						if (v != null)
							p.SetValue(obj, DateTime.SpecifyKind((DateTime)v, DateTimeKind.Utc), null);
					});
				}

				return obj;
			}
		}

		public Type GetReferencedTypeOnImport(string typeName, string typeNamespace, object customData)
		{
			return null;
		}

		public CodeTypeDeclaration ProcessImportedType(CodeTypeDeclaration typeDeclaration, CodeCompileUnit compileUnit)
		{
			return null;
		}
	}
}
