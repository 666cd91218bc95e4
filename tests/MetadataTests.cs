/*
 * Checks the metadata service that hands out editable DTOs for dynamic entity types, as
 * specializations or customizations of the model's static types. The service saves those DTOs and
 * reads back effective types, and a logging manager bridge sits over it. Helpers list definition
 * names, list the saved entity-side type's persistent definitions as name@position, and save a
 * type holding one property of each type string. Each test saves under its own type name, and
 * several tests read Customer's customization, with Note and Score.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.Impl;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception;
using Xunit;
using ServerDynamicEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicEntityType;
using ServerDynamicPropertyDefinition = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicPropertyDefinition;
using SpcfAbstractEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfAbstractEntityType;

namespace ClientUtil.Tests
{
	public class MetadataTests
	{
		/// <summary>
		/// The ten type strings in the order the save tests expect them back; index 2, Decimal, is
		/// the one given scale, precision and a calculation.
		/// </summary>
		private static readonly string[] AllPropertyTypes = { "Boolean", "Date", "Decimal", "Double", "Integer", "ItemizableDecimal", "Long", "Money", "String", "UniqueId" };

		public MetadataTests()
		{
			TestModel.Ensure();
		}

		/// <summary>
		/// Names in the collection's iteration order.
		/// </summary>
		private static List<string> Names<T>(Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection.ISpcfDataList<T> definitions) where T : SpcfAbstractPropertyDefinition
		{
			return TestModel.Items(definitions.Iterator).ConvertAll(definition => definition.Name);
		}

		/// <summary>
		/// The saved type's persistent definitions as name@position.
		/// </summary>
		private static List<string> SavedPositions(string name)
		{
			ServerDynamicEntityType saved = SpcfAbstractEntityType.GetDynamicEntityType(name);
			// Reads the entity-side type's persistent definitions, so a Boolean at position 0
			// gives "PBoolean@0".
			return TestModel.Items(saved.PersistentDynamicPropertyDefinitionsIterator).ConvertAll(definition => definition.Name + "@" + definition.DynamicPosition);
		}

		/// <summary>
		/// Saves a new type with one property of each type string, named after it.
		/// </summary>
		private static SpcfDynamicEntityType SaveWithAllPropertyTypes(string name)
		{
			// True allows further dynamic specialization; the mismatch test turns it off to reach
			// the "Allow" check, and the edit test reads it back.
			SpcfDynamicEntityType dto = SpcfMetadataService.Specialize(name, TestModel.CustomerType, true);
			foreach (string typeString in AllPropertyTypes)
			{
				dto.AddDynamicPropertyDefinition(TestModel.Property("P" + typeString, typeString));
			}
			return SpcfMetadataService.Save(dto);
		}

		[Fact]
		public void GetEffectiveEntityTypeOfAStaticTypeCopiesItsFlagsAndClosures()
		{
			SpcfEffectiveEntityType type = SpcfMetadataService.GetEffectiveEntityType(TestModel.CustomerType);

			Assert.Equal(TestModel.CustomerType, type.TypeString);
			Assert.Equal("Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntity", type.ExtendsTypeString);
			Assert.Equal("crm", type.ModelAlias);
			// Customer allows dynamic specialization and customization but neither plain
			// specialization nor extension, matching that Specialize and Customize accept Customer
			// in the tests below.
			Assert.Equal(new[] { false, true, false, true }, new[] { type.AllowSpecialization, type.AllowDynamicSpecialization, type.AllowExtension, type.AllowCustomization });
			// The eleven static definitions, with Id last; Tags at index 9 is a String List, and
			// the dynamic collection holds Customer's custom fields.
			Assert.Equal(new[] { "Name", "Active", "Age", "Visits", "Rating", "Balance", "Limit", "Since", "Ref", "Tags", "Id" }, Names(type.PropertyDefinitionCollection));
			SpcfPropertyDefinition tags = TestModel.Items(type.PropertyDefinitionCollection.Iterator)[9];
			Assert.Equal(new[] { "String", "List" }, new[] { tags.PropertyTypeString, tags.CollectionTypeName });
			Assert.Equal(new[] { "Note", "Score" }, Names(type.DynamicPropertyDefinitionCollection));
		}

		[Fact]
		public void GetEffectiveEntityTypeOfADynamicTypeNameIncludesItsParentsProperties()
		{
			TestModel.SaveDynamicType("MetaInvoice");

			SpcfEffectiveEntityType type = SpcfMetadataService.GetEffectiveEntityType("MetaInvoice");

			Assert.Equal("default:1:MetaInvoice", type.TypeString);
			Assert.Equal("MetaInvoice", type.Name);
			Assert.Equal(TestModel.CustomerType, type.SpecializesTypeString);
			Assert.NotNull(type.Id);
			// The dynamic type shows Customer's eleven static definitions; its own Due, whose
			// defining type id is the new type's, comes before Customer's Note and Score.
			Assert.Equal(11, type.PropertyDefinitionCollection.Size);
			Assert.Equal(new[] { "Due", "Note", "Score" }, Names(type.DynamicPropertyDefinitionCollection));
			Assert.Equal(type.Id, TestModel.Items(type.DynamicPropertyDefinitionCollection.Iterator)[0].DefiningEntityTypeId);
		}

		[Fact]
		public void SpecializeGivesAnUnsavedDtoOrRefusesAParentThatDoesNotAllowIt()
		{
			SpcfDynamicEntityType dto = SpcfMetadataService.Specialize("Quote", TestModel.CustomerType, true);

			Assert.Null(dto.Id);
			Assert.Equal("Quote", dto.Name);
			Assert.Equal(TestModel.CustomerType, dto.SpecializesTypeString);
			Assert.True(dto.AllowDynamicSpecialization);
			// An unsaved DTO has no id and starts with no dynamic definitions, unlike the
			// effective type, which also lists the parent's; Vendor refuses specialization.
			Assert.Equal(0, dto.DynamicPropertyDefinitionCollection.Size);
			Assert.Throws<SpcfModelConstraintException>(() => SpcfMetadataService.Specialize("Bid", TestModel.VendorType, false));
		}

		[Fact]
		public void CustomizeGivesTheCustomizationWhichStaysOneTypeWhenSavedTwice()
		{
			SpcfDynamicEntityType dto = SpcfMetadataService.Customize(TestModel.AccountType);

			Assert.Null(dto.Id);
			Assert.Equal(new[] { TestModel.AccountType, TestModel.AccountType }, new[] { dto.Name, dto.CustomizesTypeString });
			dto.AddDynamicPropertyDefinition(TestModel.Property("Region", "String"));
			SpcfDynamicEntityType first = SpcfMetadataService.Save(dto);
			SpcfDynamicEntityType second = SpcfMetadataService.Save(SpcfMetadataService.Customize(TestModel.AccountType));
			// The second, fresh Customize of Account was saved without adding anything, yet it
			// comes back with the same id, version 2 and Region. Customizing an already customized
			// type therefore starts from its saved definitions.
			Assert.Equal(first.Id, second.Id);
			Assert.Equal(2, second.Version);
			Assert.Equal(new[] { "Region" }, Names(second.DynamicPropertyDefinitionCollection));
			Assert.Throws<SpcfModelConstraintException>(() => SpcfMetadataService.Customize(TestModel.VendorType));
		}

		[Fact]
		public void SaveInsertsANewTypeThenUpdatesItKeepingPositions()
		{
			SpcfDynamicEntityType dto = SpcfMetadataService.Specialize("Shipment", TestModel.CustomerType, true);
			foreach (string typeString in AllPropertyTypes)
			{
				dto.AddDynamicPropertyDefinition(TestModel.Property("P" + typeString, typeString));
			}
			SpcfDynamicPropertyDefinition amount = TestModel.Items(dto.DynamicPropertyDefinitionCollection.Iterator)[2];
			amount.Scale = 2;
			amount.Precision = 10;
			amount.Calculation = "a+b";

			SpcfDynamicEntityType saved = SpcfMetadataService.Save(dto);

			Assert.NotNull(saved.Id);
			Assert.Equal(1, saved.Version);
			List<SpcfDynamicPropertyDefinition> properties = TestModel.Items(saved.DynamicPropertyDefinitionCollection.Iterator);
			Assert.Equal(AllPropertyTypes, properties.ConvertAll(property => property.PropertyTypeString));
			// The Decimal keeps scale 2, precision 10 and its calculation, and reads back as
			// calculated and persistent.
			Assert.Equal(new object[] { 2, 10, "a+b", true, true }, new object[] { properties[2].Scale, properties[2].Precision, properties[2].Calculation, properties[2].Calculated, properties[2].Persistent });
			// Positions start at 0 in insertion order.
			Assert.Equal("PBoolean@0", SavedPositions("Shipment")[0]);

			saved.RemoveDynamicPropertyDefinition(properties[0]);
			saved.AddDynamicPropertyDefinition(TestModel.Property("Extra", "String"));
			SpcfDynamicEntityType updated = SpcfMetadataService.Save(saved);

			Assert.Equal(saved.Id, updated.Id);
			Assert.Equal(2, updated.Version);
			List<string> positions = SavedPositions("Shipment");
			Assert.Equal(10, positions.Count);
			// Dropping PBoolean at position 0 and adding Extra leaves ten persistent definitions.
			// The nine left keep positions 1 to 9 and Extra takes 10, so the freed 0 is not reused
			// and the first entry is PDate@1.
			Assert.Equal(new[] { "PDate@1", "PUniqueId@9", "Extra@10" }, new[] { positions[0], positions[8], positions[9] });
		}

		[Fact]
		public void SaveRefusesADtoThatDoesNotMatchItsSavedTypeAndLeavesTheTypeAsItWas()
		{
			SaveWithAllPropertyTypes("Parcel");
			Func<SpcfDynamicEntityType> parcel = () => SpcfMetadataService.Edit("Parcel");
			Func<SpcfDynamicEntityType> customization = () => SpcfMetadataService.Customize(TestModel.CustomerType);
			(Func<SpcfDynamicEntityType>, Action<SpcfDynamicEntityType>, string)[] mismatches =
			{
				(customization, dto => dto.Id = SpcfUniqueId.CreateInstance("other"), "IDs"),
				(parcel, dto => dto.Name = "Box", "Names"),
				(parcel, dto => dto.AllowDynamicSpecialization = false, "Allow"),
				(parcel, dto => dto.SpecializesTypeString = TestModel.VendorType, "Specializes"),
				(customization, dto => dto.CustomizesTypeString = null, "Customizes"),
			};
			// Each case takes a fresh DTO, adds a property so that a partial save would show, and
			// applies one mismatch. It then expects the refusal's message to start with the named
			// check, such as "Names" after renaming Parcel to Box.
			foreach ((Func<SpcfDynamicEntityType> source, Action<SpcfDynamicEntityType> mismatch, string check) in mismatches)
			{
				SpcfDynamicEntityType dto = source();
				dto.AddDynamicPropertyDefinition(TestModel.Property("Added", "String"));
				mismatch(dto);
				Assert.StartsWith(check, Assert.Throws<SpcfModelConstraintException>(() => SpcfMetadataService.Save(dto)).Message);
			}
			SpcfDynamicEntityType unknown = SpcfMetadataService.Edit("Parcel");
			unknown.AddDynamicPropertyDefinition(TestModel.Property("Odd", "Color"));
			// An unknown type string, Color, is refused as an illegal argument.
			Assert.Throws<SpcfIllegalArgumentException>(() => SpcfMetadataService.Save(unknown));

			SpcfDynamicEntityType after = SpcfMetadataService.Edit("Parcel");
			// After all refusals Parcel is still at version 1 with its ten properties and
			// positions, and Customer's customization still holds only Note and Score, so no
			// refused save left anything behind.
			Assert.Equal(new object[] { "Parcel", 1L, 10 }, new object[] { after.Name, after.Version, after.DynamicPropertyDefinitionCollection.Size });
			Assert.Equal(10, SavedPositions("Parcel").Count);
			Assert.Equal(new[] { "Note", "Score" }, Names(customization().DynamicPropertyDefinitionCollection));
		}

		[Fact]
		public void EditGivesTheSavedTypeWithItsPersistentPropertiesInPositionOrder()
		{
			SpcfDynamicEntityType saved = SaveWithAllPropertyTypes("Crate");

			// Edit accepts the full type string as well as the bare name used elsewhere.
			SpcfDynamicEntityType edited = SpcfMetadataService.Edit("default:1:Crate");

			Assert.Equal(new object[] { saved.Id, 1L, "Crate", TestModel.CustomerType, true }, new object[] { edited.Id, edited.Version, edited.Name, edited.SpecializesTypeString, edited.AllowDynamicSpecialization });
			Assert.Equal(Names(saved.DynamicPropertyDefinitionCollection), Names(edited.DynamicPropertyDefinitionCollection));
			// An unknown name is an undefined type.
			Assert.Throws<SpcfUndefinedTypeException>(() => SpcfMetadataService.Edit("NoSuchType"));
		}

		[Fact]
		public void TheManagerBridgeLogsEachCallThenForwardsItToTheService()
		{
			ISpcfDynamicEntityTypeManager manager = new SpcfDynamicEntityTypeManagerBridge();
			TextWriter standardError = Console.Error;
			StringWriter log = new StringWriter();
			// The logger writes to standard error only while SPCF_LOG_LEVEL is DEBUG, read at each
			// call, so the test sets both. The finally block restores them because both are
			// process-wide.
			Environment.SetEnvironmentVariable("SPCF_LOG_LEVEL", "DEBUG");
			Console.SetError(log);
			SpcfDynamicEntityType created;
			try
			{
				// Specialize is called on the service directly, so only the bridge's own calls
				// reach the log.
				created = manager.CreateSpcfDynamicEntityType(SpcfMetadataService.Specialize("Ticket", TestModel.CustomerType, false));
				SpcfDynamicEntityType found = manager.FindDynamicEntityType("Ticket");
				found.AddDynamicPropertyDefinition(TestModel.Property("Seat", "String"));
				Assert.Equal(2, manager.SaveSpcfDynamicEntityType(found).Version);
				Assert.Equal(created.Id, found.Id);
				Assert.Equal("default:1:Ticket", manager.FindEffectiveEntityType("Ticket").TypeString);
				Assert.Equal(TestModel.CustomerType, manager.GetCustomizingType(TestModel.CustomerType).CustomizesTypeString);
				// Delete and the three lookups by id, by criteria and for all types are refused as
				// unsupported, each after writing its log line.
				Assert.Throws<SpcfUnsupportedOperationException>(() => manager.DeleteSpcfDynamicEntityType(created.Id));
				Assert.Throws<SpcfUnsupportedOperationException>(() => manager.FindSpcfDynamicEntityTypeById(created.Id));
				Assert.Throws<SpcfUnsupportedOperationException>(() => manager.FindSpcfDynamicEntityTypeByCriteria(null));
				Assert.Throws<SpcfUnsupportedOperationException>(() => manager.FindAllSpcfDynamicEntityType());
				Environment.SetEnvironmentVariable("SPCF_LOG_LEVEL", null);
				// With the variable cleared this call writes nothing, which keeps the count at
				// nine.
				manager.FindEffectiveEntityType("Ticket");
			}
			finally
			{
				Console.SetError(standardError);
				Environment.SetEnvironmentVariable("SPCF_LOG_LEVEL", null);
			}
			string[] lines = log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
			// Nine lines, one per bridge call made while DEBUG was set: create, find, save,
			// effective type, customizing type and the four refused calls. Delete logs its id
			// before throwing, a null criteria prints as null, and a call without arguments logs
			// only the type and method.
			Assert.Equal(9, lines.Length);
			Assert.Equal("SpcfDynamicEntityTypeManagerBridge.FindDynamicEntityType typeString=Ticket", lines[1]);
			Assert.Equal("SpcfDynamicEntityTypeManagerBridge.DeleteSpcfDynamicEntityType id=" + created.Id, lines[5]);
			Assert.Equal("SpcfDynamicEntityTypeManagerBridge.FindSpcfDynamicEntityTypeByCriteria criteria=null", lines[7]);
			Assert.Equal("SpcfDynamicEntityTypeManagerBridge.FindAllSpcfDynamicEntityType", lines[8]);
		}
	}
}
