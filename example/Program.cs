/*
 * Runs three jobs in order against the same shared state. First it registers a static Customer
 * type and saves a dynamic Invoice type that specializes it, then reads back Invoice's effective
 * type. Next it copies an Invoice entity to an SpcfEntityData and back, changing Total on the way.
 * Last it turns a criteria DTO into a server criteria and back, then checks the two server
 * criteria for equality. Each job depends on the one before it: Invoice must be saved before it
 * can be looked up by name.
 */
using System;
using Intuit.Spc.Foundations.Subsystem.ClientUtil;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.Impl;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;
using ServerEntity = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;

namespace Example
{
	/// <summary>
	/// The caller's static entity type.
	/// </summary>
	public class Customer : ServerEntity.SpcfEntity
	{
	}

	/// <summary>
	/// Runs the library's jobs once on the framework stand-in in stubs/.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Builds a DTO definition that sets only the name and type string; every other rule keeps
		/// its default.
		/// </summary>
		private static SpcfDynamicPropertyDefinition Property(string name, string typeString)
		{
			SpcfDynamicPropertyDefinition property = new SpcfDynamicPropertyDefinition();
			property.Name = name;
			property.PropertyTypeString = typeString;
			return property;
		}

		public static void Main()
		{
			// The caller's part: register the static type with the framework.
			ServerEntity.SpcfEntityType customer = new ServerEntity.SpcfEntityType(typeof(Customer));
			customer.AllowDynamicSpecialization = true;
			customer.AddPropertyDefinition(new ServerEntity.SpcfPropertyDefinition("Name", "String"));
			// Maps typeof(Customer) to this object, so type-string lookups can resolve Invoice's
			// parent to it; its own parent is SpcfEntity, which is registered from the start.
			customer.Register();

			// Define and save a dynamic type through the manager, then read its effective type.
			ISpcfDynamicEntityTypeManager manager = new SpcfDynamicEntityTypeManagerBridge();
			SpcfDynamicEntityType invoice = new SpcfDynamicEntityType();
			invoice.Name = "Invoice";
			// A static type string is the CLR full name, here "Example.Customer".
			invoice.SpecializesTypeString = customer.TypeString;
			invoice.AddDynamicPropertyDefinition(Property("Total", "Decimal"));
			invoice.AddDynamicPropertyDefinition(Property("Due", "Date"));
			SpcfDynamicEntityType saved = manager.CreateSpcfDynamicEntityType(invoice);
			Console.WriteLine("saved " + saved.Name + " as " + saved.Id + ", version " + saved.Version);
			SpcfEffectiveEntityType effective = manager.FindEffectiveEntityType("Invoice");
			Console.WriteLine("effective type " + effective.TypeString + " specializes " + effective.SpecializesTypeString
				+ " with " + effective.PropertyDefinitionCollection.Size + " static and " + effective.DynamicPropertyDefinitionCollection.Size + " dynamic properties");

			// Copy an entity of that type to an SpcfEntityData and back.
			ServerEntity.SpcfDynamicEntityType invoiceType = ServerEntity.SpcfAbstractEntityType.GetDynamicEntityType("Invoice");
			// GetDynamicEntityType searches saved types only, so if the create call above did not
			// save Invoice, invoiceType is null and the next line throws.
			ServerEntity.SpcfEntity entity = new ServerEntity.SpcfEntity(invoiceType);
			// The search covers the static closure (none of Name or Id matches) and then the
			// dynamic closure, where it finds Total; the cast is needed because SetProperty takes
			// only dynamic definitions.
			entity.SetProperty((ServerEntity.SpcfDynamicPropertyDefinition)invoiceType.FindPropertyDefinitionInClosure("Total"), 5);
			SpcfEntityData data = new SpcfEntityData();
			SpcfEntityDataService.CopyToEntityData(entity, data);
			// Due was never set on the entity, so this shows whether unset properties are carried
			// into the data.
			Console.WriteLine("entity data " + data.TypeString + " Total " + EntityDataHelper.GetDynamicProperties(data).GetItem("Total")
				+ ", Due set: " + EntityDataHelper.GetDynamicProperties(data).ContainsKey("Due"));
			EntityDataHelper.GetDynamicProperties(data).Add("Total", 7);
			SpcfEntityDataService.CopyToEntity(data, entity);
			// The runtime type name shows which CLR type the copy-back stored for the Decimal
			// property in place of the int that was put in.
			Console.WriteLine("entity Total " + entity.GetDynamicProperty("Total") + " (" + entity.GetDynamicProperty("Total").GetType().Name + ")");

			// Turn a criteria DTO into a server criteria and back.
			SpcfCriteria criteriaDto = new SpcfCriteria();
			SpcfMatchValueExpression due = new SpcfMatchValueExpression();
			due.Property = new SpcfDynamicPropertyId();
			due.Property.Name = "Due";
			due.Kind = SpcfMatchValueKind.LessThan;
			due.MatchValue = "2027-01-31T00:00:00";
			criteriaDto.AddExpression(due);
			// Passes the effective type's string, so the server criteria is built for Invoice.
			ServerEntity.SpcfEntityCriteria criteria = SpcfQueryService.CopyToServerCriteria(effective.TypeString, criteriaDto);
			Console.WriteLine("server criteria " + criteria);
			SpcfCriteria copied = SpcfQueryService.CopyToCriteriaDto(criteria);
			// Criteria equality compares class and ToString text, so this is true only if both
			// conversions write out the same text.
			Console.WriteLine("criteria DTO has " + copied.ExpressionCollection.Size + " expression, equal after a round trip: "
				+ criteria.Equals(SpcfQueryService.CopyToServerCriteria(effective.TypeString, copied)));
		}
	}
}
