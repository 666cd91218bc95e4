using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability.Collections;
using SpcfMetadataService = Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.SpcfMetadataService;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using SpcfDynamicEntityTypeDto = Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.SpcfDynamicEntityType;
using SpcfDynamicPropertyDefinitionDto = Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.SpcfDynamicPropertyDefinition;
using Xunit;

// The stand-in keeps its registry and repository in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClientUtil.Tests
{
	/// <summary>
	/// A static type with a property of each value type; allows dynamic specialization and
	/// customization.
	/// </summary>
	public class Customer : SpcfEntity
	{
	}

	/// <summary>
	/// Extends Customer; allows nothing.
	/// </summary>
	public class Vendor : Customer
	{
	}

	/// <summary>
	/// Allows customization; only the customization test customizes it.
	/// </summary>
	public class Account : SpcfEntity
	{
	}

	/// <summary>
	/// The caller's part: registers the static types once.
	/// </summary>
	internal static class TestModel
	{
		public const string CustomerType = "ClientUtil.Tests.Customer";
		public const string VendorType = "ClientUtil.Tests.Vendor";
		public const string AccountType = "ClientUtil.Tests.Account";

		static TestModel()
		{
			SpcfEntityType customer = new SpcfEntityType(typeof(Customer));
			customer.AllowDynamicSpecialization = true;
			customer.AllowCustomization = true;
			customer.ModelAlias = "crm";
			string[] properties = { "Name:String", "Active:Boolean", "Age:Integer", "Visits:Long", "Rating:Double", "Balance:Decimal", "Limit:Money", "Since:Date", "Ref:UniqueId", "Tags:List<String>" };
			foreach (string property in properties)
			{
				customer.AddPropertyDefinition(new SpcfPropertyDefinition(property.Split(':')[0], property.Split(':')[1]));
			}
			customer.Register();
			SpcfEntityType vendor = new SpcfEntityType(typeof(Vendor));
			vendor.AddPropertyDefinition(new SpcfPropertyDefinition("Terms", "String"));
			vendor.Register();
			SpcfEntityType account = new SpcfEntityType(typeof(Account));
			account.AllowCustomization = true;
			account.Register();
			// Customer's saved customization declares the custom fields Note and Score.
			SpcfDynamicEntityTypeDto customization = SpcfMetadataService.Customize(CustomerType);
			customization.AddDynamicPropertyDefinition(Property("Note", "String"));
			customization.AddDynamicPropertyDefinition(Property("Score", "Integer"));
			SpcfMetadataService.Save(customization);
		}

		public static void Ensure()
		{
		}

		public static SpcfDynamicPropertyDefinitionDto Property(string name, string typeString)
		{
			SpcfDynamicPropertyDefinitionDto property = new SpcfDynamicPropertyDefinitionDto();
			property.Name = name;
			property.PropertyTypeString = typeString;
			return property;
		}

		/// <summary>
		/// Saves a dynamic type specializing Customer, with the dynamic property Due, and gives
		/// its type string.
		/// </summary>
		public static string SaveDynamicType(string name)
		{
			SpcfDynamicEntityTypeDto dto = SpcfMetadataService.Specialize(name, CustomerType, false);
			dto.AddDynamicPropertyDefinition(Property("Due", "Date"));
			SpcfMetadataService.Save(dto);
			return "default:1:" + name;
		}

		public static List<T> Items<T>(ISpcfIterator<T> iterator)
		{
			List<T> items = new List<T>();
			while (iterator.HasNext())
			{
				items.Add(iterator.Next());
			}
			return items;
		}
	}
}
