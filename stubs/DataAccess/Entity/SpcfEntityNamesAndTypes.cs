// Stand-in for the framework's type-string rules (not the real framework). A static entity type
// is named by its CLR class's full name, a dynamic one by "model:version:name", and a property
// type by its base type string, as "String", or a collection of one, as "List<String>".
using System;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Entity
{
	public static class SpcfEntityNamesAndTypes
	{
		public static string EntityTypeString
		{
			get
			{
				return typeof(SpcfEntity).FullName;
			}
		}

		public static string CreateFullDynamicTypeName(string name, string modelName, int modelVersion)
		{
			return modelName + ":" + modelVersion + ":" + name;
		}

		public static bool IsDynamicTypeString(string typeString)
		{
			int version;
			string[] parts = typeString == null ? new string[0] : typeString.Split(':');
			return parts.Length == 3 && parts[0].Length > 0 && parts[2].Length > 0 && int.TryParse(parts[1], out version);
		}

		/// <summary>
		/// Null or empty is never valid; the dynamic form is valid when allowDynamic, and any
		/// other name with at least one dot when allowStatic. src/ always passes false as the
		/// first flag, which the stand-in does not read.
		/// </summary>
		public static bool IsValidTypeString(string typeString, bool first, bool allowStatic, bool allowDynamic)
		{
			if (string.IsNullOrEmpty(typeString))
			{
				return false;
			}
			if (IsDynamicTypeString(typeString))
			{
				return allowDynamic;
			}
			return allowStatic && typeString.Contains('.');
		}

		public static string GetSimpleTypeNameFromTypeString(string typeString)
		{
			return typeString.Split(':')[2];
		}

		public static string GetSimpleModelNameFromTypeString(string typeString)
		{
			return typeString.Split(':')[0];
		}

		public static int GetModelVersionFromTypeString(string typeString)
		{
			return int.Parse(typeString.Split(':')[1]);
		}

		/// <summary>
		/// The loaded CLR type of that full name.
		/// </summary>
		public static Type GetTypeFromTypeString(string typeString, bool first)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = typeString == null ? null : assembly.GetType(typeString);
				if (type != null)
				{
					return type;
				}
			}
			throw new SpcfClassNotFoundException("No loaded class is named '" + typeString + "'");
		}

		public static string BaseTypeString(string typeString)
		{
			int open = typeString.IndexOf('<');
			return open < 0 ? typeString : typeString.Substring(open + 1, typeString.Length - open - 2);
		}

		/// <summary>
		/// The collection part of "List&lt;String&gt;", or null for a plain type string.
		/// </summary>
		public static string GetCollectionTypeNameFromTypeString(string typeString)
		{
			int open = typeString.IndexOf('<');
			return open < 0 ? null : typeString.Substring(0, open);
		}

		public static string PrettyPrint(string propertyName)
		{
			return "'" + propertyName + "'";
		}
	}
}
