// Stand-in for the framework's property definitions (not the real framework): a property's name,
// type string and rules, static or dynamic.
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Util;

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Entity
{
	public abstract class SpcfAbstractPropertyDefinition : SpcfEntity
	{
		private readonly string mName;
		private readonly string mTypeString;

		protected SpcfAbstractPropertyDefinition(string name, string typeString)
		{
			mName = name;
			mTypeString = typeString;
		}

		public string Name
		{
			get
			{
				return mName;
			}
		}

		public string TypeString
		{
			get
			{
				return mTypeString;
			}
		}

		/// <summary>
		/// The value type of the base type string.
		/// </summary>
		public Type ActualType
		{
			get
			{
				switch (SpcfEntityNamesAndTypes.BaseTypeString(mTypeString))
				{
					case "Boolean": return typeof(bool);
					case "Date": return typeof(SpcfCalendar);
					case "Decimal": return typeof(SpcfDecimal);
					case "Double": return typeof(double);
					case "Integer": return typeof(int);
					case "ItemizableDecimal": return typeof(SpcfDecimal);
					case "Long": return typeof(long);
					case "Money": return typeof(SpcfMoney);
					case "String": return typeof(string);
					case "UniqueId": return typeof(SpcfUniqueId);
					default: return typeof(object);
				}
			}
		}

		public SpcfAbstractEntityType DefiningEntityType { get; internal set; }

		public bool Required { get; set; }

		public bool Persistent { get; set; }

		public bool Calculated { get; set; }

		public string Calculation { get; set; }

		public string MinimumValue { get; set; }

		public string MaximumValue { get; set; }

		public int Scale { get; set; }

		public int Precision { get; set; }

		public int Length { get; set; }

		public string RegularExpression { get; set; }

		public string ModelElementType { get; set; }

		public string RelationType { get; set; }

		public string RelationDirection { get; set; }

		public string RoleName { get; set; }

		public long MultiplicityLowerBound { get; set; }

		public long MultiplicityUpperBound { get; set; }
	}

	public class SpcfPropertyDefinition : SpcfAbstractPropertyDefinition
	{
		public SpcfPropertyDefinition(string name, string typeString)
			: base(name, typeString)
		{
		}
	}

	/// <summary>
	/// A persistent property added at run time; its dynamic position is -1 until the repository
	/// saves its type.
	/// </summary>
	public class SpcfDynamicPropertyDefinition : SpcfAbstractPropertyDefinition
	{
		private SpcfDynamicPropertyDefinition(string name, string typeString, bool required)
			: base(name, typeString)
		{
			Required = required;
			Persistent = true;
			DynamicPosition = -1;
		}

		public int DynamicPosition { get; internal set; }

		public bool IsRelation()
		{
			return RelationType != null;
		}

		private static SpcfDynamicPropertyDefinition CreateValued(string name, string typeString, bool required, string minimumValue, string maximumValue, string calculation)
		{
			SpcfDynamicPropertyDefinition definition = new SpcfDynamicPropertyDefinition(name, typeString, required);
			definition.MinimumValue = minimumValue;
			definition.MaximumValue = maximumValue;
			definition.Calculation = calculation;
			definition.Calculated = !string.IsNullOrEmpty(calculation);
			return definition;
		}

		private static SpcfDynamicPropertyDefinition CreateScaled(string name, string typeString, bool required, string minimumValue, string maximumValue, int scale, int precision, string calculation)
		{
			SpcfDynamicPropertyDefinition definition = CreateValued(name, typeString, required, minimumValue, maximumValue, calculation);
			definition.Scale = scale;
			definition.Precision = precision;
			return definition;
		}

		public static SpcfDynamicPropertyDefinition CreateBooleanValuedDynamicPropertyDefinition(string name, bool required)
		{
			return new SpcfDynamicPropertyDefinition(name, "Boolean", required);
		}

		public static SpcfDynamicPropertyDefinition CreateDateValuedDynamicPropertyDefinition(string name, bool required)
		{
			return new SpcfDynamicPropertyDefinition(name, "Date", required);
		}

		public static SpcfDynamicPropertyDefinition CreateDecimalValuedDynamicPropertyDefinition(string name, bool required, string minimumValue, string maximumValue, int scale, int precision, string calculation)
		{
			return CreateScaled(name, "Decimal", required, minimumValue, maximumValue, scale, precision, calculation);
		}

		public static SpcfDynamicPropertyDefinition CreateDoubleValuedDynamicPropertyDefinition(string name, bool required, string minimumValue, string maximumValue, string calculation)
		{
			return CreateValued(name, "Double", required, minimumValue, maximumValue, calculation);
		}

		public static SpcfDynamicPropertyDefinition CreateIntegerValuedDynamicPropertyDefinition(string name, bool required, string minimumValue, string maximumValue, string calculation)
		{
			return CreateValued(name, "Integer", required, minimumValue, maximumValue, calculation);
		}

		public static SpcfDynamicPropertyDefinition CreateItemizableDecimalValuedDynamicPropertyDefinition(string name, bool required, string minimumValue, string maximumValue, int scale, int precision, string calculation)
		{
			return CreateScaled(name, "ItemizableDecimal", required, minimumValue, maximumValue, scale, precision, calculation);
		}

		public static SpcfDynamicPropertyDefinition CreateLongValuedDynamicPropertyDefinition(string name, bool required, string minimumValue, string maximumValue, string calculation)
		{
			return CreateValued(name, "Long", required, minimumValue, maximumValue, calculation);
		}

		public static SpcfDynamicPropertyDefinition CreateMoneyValuedDynamicPropertyDefinition(string name, bool required, string minimumValue, string maximumValue, string calculation)
		{
			return CreateValued(name, "Money", required, minimumValue, maximumValue, calculation);
		}

		public static SpcfDynamicPropertyDefinition CreateStringValuedDynamicPropertyDefinition(string name, bool required, int length, string regularExpression)
		{
			SpcfDynamicPropertyDefinition definition = new SpcfDynamicPropertyDefinition(name, "String", required);
			definition.Length = length;
			definition.RegularExpression = regularExpression;
			return definition;
		}

		public static SpcfDynamicPropertyDefinition CreateUniqueIdValuedDynamicPropertyDefinition(string name, bool required)
		{
			return new SpcfDynamicPropertyDefinition(name, "UniqueId", required);
		}
	}
}
