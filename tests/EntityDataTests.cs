/*
 * Checks how entity values move into and out of an entity data record: the helper that holds its
 * custom-field and dynamic-property maps, and the service's two copy directions. One dynamic
 * invoice type, specializing Customer with four dynamic properties, is saved once and shared by
 * all tests. Invoices that must count as saved go through the factory's "Repository" component,
 * while the rest are built directly and stay new.
 */
using Intuit.Spc.Foundations.Component.Factory;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Subsystem.ClientUtil;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception;
using Xunit;
using SpcfMetadataService = Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.SpcfMetadataService;

namespace ClientUtil.Tests
{
	public class EntityDataTests
	{
		/// <summary>
		/// Built once, on first use of the class. The type initializer runs before the first
		/// constructor, which is why SaveInvoiceType ensures the model itself.
		/// </summary>
		private static readonly SpcfDynamicEntityType sInvoiceType = SaveInvoiceType();

		public EntityDataTests()
		{
			TestModel.Ensure();
		}

		/// <summary>
		/// A dynamic type specializing Customer, so its closure also holds Customer's custom
		/// fields Note and Score.
		/// </summary>
		private static SpcfDynamicEntityType SaveInvoiceType()
		{
			TestModel.Ensure();
			Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.SpcfDynamicEntityType dto = SpcfMetadataService.Specialize("DataInvoice", TestModel.CustomerType, false);
			// Name:Type pairs split at the colon, so "Count:Long" gives a Long named Count;
			// Amount, the Decimal, sits at index 3.
			string[] properties = { "Due:Date", "Count:Long", "Ratio:Double", "Amount:Decimal" };
			foreach (string property in properties)
			{
				dto.AddDynamicPropertyDefinition(TestModel.Property(property.Split(':')[0], property.Split(':')[1]));
			}
			// Scale 2 on Amount is why the copy tests read 5 back as 5.00 and 1.5 as 1.50.
			TestModel.Items(dto.DynamicPropertyDefinitionCollection.Iterator)[3].Scale = 2;
			SpcfMetadataService.Save(dto);
			// Save hands back the metadata DTO; fetching by name gives the entity-side type that
			// SpcfEntity and the closure lookups take.
			return SpcfAbstractEntityType.GetDynamicEntityType("DataInvoice");
		}

		/// <summary>
		/// Looks the name up in the type's closure, so Customer's custom fields such as Note
		/// resolve as well as the invoice's own, then casts to the dynamic definition SetProperty
		/// takes.
		/// </summary>
		private static void Set(SpcfEntity entity, string name, object value)
		{
			SpcfAbstractEntityType type = (SpcfAbstractEntityType)entity.EntityInfo.InstanceDefinition;
			entity.SetProperty((SpcfDynamicPropertyDefinition)type.FindPropertyDefinitionInClosure(name), value);
		}

		/// <summary>
		/// Pairs alternating names and values, so Map("Note", "n", "Count", 1) maps Note to "n" and
		/// Count to 1. A null value still counts as a key, and an odd argument count throws on the
		/// missing last value.
		/// </summary>
		private static SpcfMap<string, object> Map(params object[] namesAndValues)
		{
			SpcfMap<string, object> map = SpcfHashMap<object, object>.CreateInstance<string, object>();
			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				map.Add((string)namesAndValues[i], namesAndValues[i + 1]);
			}
			return map;
		}

		private static SpcfEntity SavedInvoice()
		{
			// The repository save is what gives the invoice an id and the version 1 the copy tests
			// expect.
			return SpcfComponentFactory.Instance.GetComponent<ISpcfRepository>("Repository").Save(new SpcfEntity(sInvoiceType));
		}

		[Fact]
		public void EntityDataHelperSetsAndGetsBothMapsAndRefusesANullEntity()
		{
			SpcfEntityData data = new SpcfEntityData();
			SpcfMap<string, object> custom = Map("Note", "n");
			SpcfMap<string, object> dynamic = Map("Due", null);

			EntityDataHelper.SetCustomFields(data, custom);
			EntityDataHelper.SetDynamicProperties(data, dynamic);

			// The helper keeps the very maps it is given, not copies.
			Assert.Same(custom, EntityDataHelper.GetCustomFields(data));
			Assert.Same(dynamic, EntityDataHelper.GetDynamicProperties(data));
			Assert.Throws<SpcfIllegalArgumentException>(() => EntityDataHelper.SetCustomFields(null, custom));
			Assert.Throws<SpcfIllegalArgumentException>(() => EntityDataHelper.GetDynamicProperties(null));
		}

		[Fact]
		public void CopyToEntityDataSplitsSetPropertiesIntoCustomFieldsAndDynamicProperties()
		{
			SpcfEntity invoice = SavedInvoice();
			// A null Note still counts as set, so it gets an entry holding null while the
			// never-set Score gets none; Count lands only in the dynamic map.
			Set(invoice, "Note", null);
			Set(invoice, "Count", 3L);
			SpcfEntityData data = new SpcfEntityData();

			SpcfEntityDataService.CopyToEntityData(invoice, data);

			Assert.Equal(invoice.Id, data.Id);
			Assert.Equal(1, data.Version);
			Assert.Equal("default:1:DataInvoice", data.TypeString);
			SpcfMap<string, object> custom = EntityDataHelper.GetCustomFields(data);
			Assert.True(custom.ContainsKey("Note"));
			Assert.Null(custom.GetItem("Note"));
			Assert.False(custom.ContainsKey("Score"));
			SpcfMap<string, object> dynamic = EntityDataHelper.GetDynamicProperties(data);
			Assert.Equal(3L, dynamic.GetItem("Count"));
			Assert.False(dynamic.ContainsKey("Note") || dynamic.ContainsKey("Due"));
		}

		[Fact]
		public void CopyToEntityDataOfAStaticTypeGivesNoTypeStringAndNoMapForNothingSet()
		{
			Customer customer = new Customer();
			SpcfEntityData empty = new SpcfEntityData();
			// With nothing set, both maps stay null rather than empty.
			SpcfEntityDataService.CopyToEntityData(customer, empty);
			Assert.Null(EntityDataHelper.GetCustomFields(empty));
			Assert.Null(EntityDataHelper.GetDynamicProperties(empty));

			Set(customer, "Score", 7);
			SpcfEntityData data = new SpcfEntityData();
			SpcfEntityDataService.CopyToEntityData(customer, data);

			// A static type gives no type string, an unsaved one version 0, and only the custom
			// map is filled.
			Assert.Null(data.TypeString);
			Assert.Equal(0, data.Version);
			Assert.Equal(7, EntityDataHelper.GetCustomFields(data).GetItem("Score"));
			Assert.Null(EntityDataHelper.GetDynamicProperties(data));
		}

		[Fact]
		public void CopyToEntityGivesANewEntityTheTempIdAndCoercesValues()
		{
			SpcfEntity invoice = new SpcfEntity(sInvoiceType);
			SpcfEntityData data = new SpcfEntityData();
			data.Id = SpcfUniqueId.CreateInstance("temp-1");
			EntityDataHelper.SetCustomFields(data, Map("Note", "n", "Count", 1, "Shoe", 9));
			// Count is in both maps and the entity ends with the dynamic 3. Shoe is dropped, and
			// values are coerced to the property type: 3 to long, 2 to double, 5 to a scale-2
			// decimal.
			EntityDataHelper.SetDynamicProperties(data, Map("Count", 3, "Ratio", 2, "Amount", 5, "Due", null));

			SpcfEntityDataService.CopyToEntity(data, invoice);

			Assert.Equal(data.Id, invoice.Id);
			Assert.True(invoice.EntityInfo.IsNew());
			Assert.Equal("n", invoice.GetCustomField("Note"));
			Assert.Equal(3L, invoice.GetDynamicProperty("Count"));
			Assert.Equal(2.0, invoice.GetDynamicProperty("Ratio"));
			Assert.Equal("5.00", invoice.GetDynamicProperty("Amount").ToString());
			Assert.True(invoice.EntityInfo.IsPropertySet(sInvoiceType.FindPropertyDefinitionInClosure("Due"), SpcfEntityEnumerations.SpcfPropertySetTrackingMode.BestEffort));
			Assert.Null(invoice.GetDynamicProperty("Shoe"));

			EntityDataHelper.SetDynamicProperties(data, Map("Count", 2.5, "Amount", 1.5));
			SpcfEntityDataService.CopyToEntity(data, invoice);

			Assert.Equal(2L, invoice.GetDynamicProperty("Count"));
			Assert.Equal(SpcfDecimal.CreateInstance("1.50"), invoice.GetDynamicProperty("Amount"));
			// SpcfDecimal equality compares values, so 1.5 equals 1.50; only the string check
			// proves the scale of two was applied.
			Assert.Equal("1.50", invoice.GetDynamicProperty("Amount").ToString());
		}

		[Fact]
		public void CopyToEntityRefusesAStaleVersionAndKeepsTheSavedId()
		{
			SpcfEntity invoice = SavedInvoice();
			SpcfUniqueId savedId = invoice.Id;
			Set(invoice, "Note", "kept");
			SpcfEntityData data = new SpcfEntityData();
			data.Id = SpcfUniqueId.CreateInstance("other");
			data.Version = 5;
			EntityDataHelper.SetCustomFields(data, Map("Note", "changed"));

			// The data's version 5 is not the saved invoice's 1, so the copy is refused before any
			// value changes and Note keeps its value.
			Assert.Throws<SpcfStaleStateException>(() => SpcfEntityDataService.CopyToEntity(data, invoice));
			Assert.Equal("kept", invoice.GetCustomField("Note"));

			data.Version = 1;
			SpcfEntityDataService.CopyToEntity(data, invoice);
			Assert.Equal("changed", invoice.GetCustomField("Note"));
			// With a matching version the values copy, but the data's id does not replace the
			// saved one.
			Assert.Equal(savedId, invoice.Id);
		}
	}
}
