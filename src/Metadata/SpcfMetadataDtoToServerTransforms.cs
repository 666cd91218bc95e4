namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{
	using System;

	using Intuit.Spc.Foundations.Portability.Collections;
	using ServerDynamicEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicEntityType;
	using ServerDynamicPropertyDefinition = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicPropertyDefinition;
	using EntityHelper = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.EntityHelper;
	using SpcfEntityNamesAndTypes = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityNamesAndTypes;
	using SpcfEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityType;
	using SpcfDynamicEntityTypeDto = SpcfDynamicEntityType;
	using SpcfDynamicPropertyDefinitionDto = SpcfDynamicPropertyDefinition;
	using SpcfUniqueId = Intuit.Spc.Foundations.Portability.SpcfUniqueId;
	using SpcfIllegalArgumentException = Intuit.Spc.Foundations.Portability.SpcfIllegalArgumentException;
	using SpcfParamValidator = Intuit.Spc.Foundations.Portability.SpcfParamValidator;
	using SpcfAbstractEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfAbstractEntityType;
	using SpcfClassNotFoundException = Intuit.Spc.Foundations.Portability.Reflect.SpcfClassNotFoundException;
	using SpcfModelConstraintException = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception.SpcfModelConstraintException;
	using SpcfUndefinedTypeException = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception.SpcfUndefinedTypeException;
	using SpcfArchitectureModuleEnum = Intuit.Spc.Foundations.Portability.SpcfArchitectureModuleEnum;

	

	/// <summary>
	/// Provides consistent conversions from Dynamic Metadata DTOs to server entity objects
	/// </summary>
	public sealed class SpcfMetadataDtoToServerTransforms
	{

		/// <summary>
		/// Copies the FD dynamic property definition, <code>SpcfDynamicPropertyDefinition</code>, to an 
		/// equivalent, new SPC dynamic property definition. The method uses the value found
		/// in the propertyTypeString member to determine the type of dynamic property definition 
		/// it should create on the server. </summary>
		/// <param name="dto"> the source of the data to copy (there's no reason why this method can't
		/// be made more robust) </param>
		/// <returns> the copy </returns>
		/// <exception cref="SpcfIllegalArgumentException"> if the parameter reference is null or an unrecognized property type string is set </exception>
		private static ServerDynamicPropertyDefinition CopyToServerDynamicPropertyDefinition(SpcfDynamicPropertyDefinitionDto dto)
		{
			// A null DTO fails here with SpcfIllegalArgumentException before any field is read.
			SpcfParamValidator.CheckIsNotNull(dto, "dto");

			ServerDynamicPropertyDefinition copy = null;

			// determine which type of dynamic property definition we need to create..
			string propertyTypeString = dto.PropertyTypeString;
			// A null type string is rejected up front so the ordinal comparisons below never see
			// null.
			SpcfParamValidator.CheckIsNotNull(propertyTypeString, "propertyTypeString");

			// Matching is ordinal and case-sensitive, so "boolean" or " Boolean" falls through to
			// the exception below.
			if (string.CompareOrdinal(propertyTypeString, "Boolean") == 0)
			{
				copy = ServerDynamicPropertyDefinition.CreateBooleanValuedDynamicPropertyDefinition(dto.Name, dto.Required);
			}
			else if (string.CompareOrdinal(propertyTypeString, "Date") == 0)
			{
				copy = ServerDynamicPropertyDefinition.CreateDateValuedDynamicPropertyDefinition(dto.Name, dto.Required);
			}
			else if (string.CompareOrdinal(propertyTypeString, "Decimal") == 0)
			{
				// Only the Decimal and ItemizableDecimal kinds carry scale and precision; the
				// other numeric kinds pass only the bounds and calculation.
				copy = ServerDynamicPropertyDefinition.CreateDecimalValuedDynamicPropertyDefinition(dto.Name, dto.Required, dto.MinimumValue, dto.MaximumValue, dto.Scale, dto.Precision, dto.Calculation);
			}
			else if (string.CompareOrdinal(propertyTypeString, "Double") == 0)
			{
				copy = ServerDynamicPropertyDefinition.CreateDoubleValuedDynamicPropertyDefinition(dto.Name, dto.Required, dto.MinimumValue, dto.MaximumValue, dto.Calculation);
			}
			else if (string.CompareOrdinal(propertyTypeString, "Integer") == 0)
			{
				copy = ServerDynamicPropertyDefinition.CreateIntegerValuedDynamicPropertyDefinition(dto.Name, dto.Required, dto.MinimumValue, dto.MaximumValue, dto.Calculation);
			}
			else if (string.CompareOrdinal(propertyTypeString, "ItemizableDecimal") == 0)
			{
				copy = ServerDynamicPropertyDefinition.CreateItemizableDecimalValuedDynamicPropertyDefinition(dto.Name, dto.Required, dto.MinimumValue, dto.MaximumValue, dto.Scale, dto.Precision, dto.Calculation);
			}
			else if (string.CompareOrdinal(propertyTypeString, "Long") == 0)
			{
				copy = ServerDynamicPropertyDefinition.CreateLongValuedDynamicPropertyDefinition(dto.Name, dto.Required, dto.MinimumValue, dto.MaximumValue, dto.Calculation);
			}
			else if (string.CompareOrdinal(propertyTypeString, "Money") == 0)
			{
				copy = ServerDynamicPropertyDefinition.CreateMoneyValuedDynamicPropertyDefinition(dto.Name, dto.Required, dto.MinimumValue, dto.MaximumValue, dto.Calculation);
			}
			else if (string.CompareOrdinal(propertyTypeString, "String") == 0)
			{
				// Only the String kind carries length and regular expression; bounds and
				// calculation on the DTO are ignored for it.
				copy = ServerDynamicPropertyDefinition.CreateStringValuedDynamicPropertyDefinition(dto.Name, dto.Required, dto.Length, dto.RegularExpression);
			}
			else if (string.CompareOrdinal(propertyTypeString, "UniqueId") == 0)
			{
				copy = ServerDynamicPropertyDefinition.CreateUniqueIdValuedDynamicPropertyDefinition(dto.Name, dto.Required);
			}
			else
			{
				// Any type string not listed above ends here, so adding a new property kind needs
				// a new branch before this one.
				throw new SpcfIllegalArgumentException("Invalid Property Type String Value: '" + propertyTypeString + "'", 0,0, SpcfArchitectureModuleEnum.DataAccess.Id);
			}
			return copy;
		}

		/// <summary>
		/// Tests to see if <code>string1</code> is identical (according to <code>String.equals(Object)</code>
		/// to <code>string2</code>, taking into account that either string could be null. This is meant to compare
		/// some string member found on two different instances of class <code>SpcfDynamicEntityType</code>, one coming 
		/// from the server and the other from a desktop client.
		/// </summary>
		private static bool AreNullSafeDifferent(string string1, string string2)
		{
			// Two nulls count as equal; exactly one null counts as different.
			if (string1 == null)
			{
				return string2 != null;
			}
			else if (string2 == null)
			{
				return true;
			}
			else
			{
				// must need to call String.compareTo(String) rather than String.equals(Object), because
				// the Object instances of each string would be different, which causes comparison to fail
				return string.CompareOrdinal(string1, string2) != 0;
			}
		}

		/// <summary>
		/// Tests to see if <code>uniqueId1</code> is identical (according to <code>SpcfUniqueId.equals(Object)</code>
		/// to <code>uniqueId2</code>, taking into account that either unique ID could be null </summary>
		private static bool AreNullSafeDifferent(SpcfUniqueId uniqueId1, SpcfUniqueId uniqueId2)
		{
			if (uniqueId1 == null)
			{
				return uniqueId2 != null;
			}
			else if (uniqueId2 == null)
			{
				return true;
			}
			else
			{
				// Both IDs are non-null here, so equality is decided by SpcfUniqueId.Equals.
				return !uniqueId1.Equals(uniqueId2);
			}
		}

		/// <summary>
		/// Asserts that the server entity type found based upon server IDs and the DTO entity type metadata 
		/// transfer (copy) object  refer to <em>effectively</em> the same entity type. The are taken as two
		/// representations fo the same metadata entity. </summary>
		/// <param name="dynamicEntityType"> the server side entity type metadata object </param>
		/// <param name="dynamicEntityTypeDto"> the copy </param>
		/// <exception cref="SpcfModelConstraintException"> if the validation fails </exception>
		private static void AssertDynamicEntityTypesMatch(ServerDynamicEntityType dynamicEntityType, SpcfDynamicEntityTypeDto dynamicEntityTypeDto)
		{
			// Checks run in this order and stop at the first mismatch, so only one message is ever
			// reported.
			if (AreNullSafeDifferent(dynamicEntityTypeDto.Id, dynamicEntityType.Id))
			{
				throw new SpcfModelConstraintException("IDs should have matched.");
			}
			if (AreNullSafeDifferent(dynamicEntityTypeDto.Name, dynamicEntityType.Name))
			{
				throw new SpcfModelConstraintException("Names should have matched.");
			}
			// The flag is compared by value; unlike the string fields there is no null case.
			if (dynamicEntityType.AllowsDynamicSpecialization() != dynamicEntityTypeDto.AllowDynamicSpecialization)
			{
				throw new SpcfModelConstraintException("Allow Dynamic Specializations should have matched.");
			}
			if (AreNullSafeDifferent(dynamicEntityTypeDto.SpecializesTypeString, dynamicEntityType.SpecializesTypeString))
			{
				throw new SpcfModelConstraintException("Specializes type strings should have matched.");
			}
			if (AreNullSafeDifferent(dynamicEntityTypeDto.CustomizesTypeString, dynamicEntityType.CustomizesTypeString))
			{
				throw new SpcfModelConstraintException("Customizes type strings should have matched.");
			}
		}

		/// <summary>
		/// The server can persist a dynamic entity type through Repository.save(SpcfEntity). That in turn
		///  determines whether it should save or update the SpcfDynamicEntityType by id is nonnull (updating)
		///  or null (saving). This method essentially does:
		/// <ul>
		/// <li>server/dto transformation: entity types and properties are updated (adding new properties, 
		/// modifying existing, retaining unchanged) and pulled from server (not set from client)
		/// <li>preparation of retrieved server object </li>
		/// </ul>
		/// <p> Not all operations are supported. </p>
		/// <p> While this method would possibly
		/// permit specializing, the Modeling Architecture SpcfModel Factory and prebuilt SpcfModels do not support
		/// that hierarchal inheritance atm. </p>
		/// </summary>
		internal static ServerDynamicEntityType CopyToServerDynamicEntityType(SpcfDynamicEntityTypeDto dynamicEntityTypeDto)
		{
			// A null DTO is rejected before any branch is chosen.
			SpcfParamValidator.CheckIsNotNull(dynamicEntityTypeDto, "dto");

			ServerDynamicEntityType entityType = null;
			SpcfUniqueId id = dynamicEntityTypeDto.Id;
			string customizes = dynamicEntityTypeDto.CustomizesTypeString;

			// An empty customizes string is treated like null, so the ID and specialization
			// branches decide instead.
			if (customizes != null && customizes.Length > 0)
			{
				// this needs to be done first, since the id will always be null on entity creation
				SpcfEntityType sourceType = SpcfMetadataService.GetServerEntityType(customizes);
				// A customization is rebuilt from the server type, so every DTO attribute it does
				// not carry must already agree, which the assertion below enforces.
				entityType = ServerDynamicEntityType.Customize(sourceType);
				// if we are customizing, verify the server side entity type is logically equal to the entity type
				// in the DTO, since in the customization no other entity type information is provided (in some 
				// sense, the SpcfDynamicEntityType acts like another view of its customized target
				AssertDynamicEntityTypesMatch(entityType, dynamicEntityTypeDto);
			}
			else if (id != null)
			{
				// effectively updating this dynamic entity type, although no actual server side object is being used
				// so instantiating a new one and persisting it will not affect this retreived on (which will be
				// garbage collected) but will efect the one in the server's repository
				entityType = SpcfAbstractEntityType.GetDynamicEntityTypeForUpdate(id);
				// if we are modifying, verify the server side entity type is logically equal to the entity type
				// in the DTO, since in the customization no other entity type information is provided (in some 
				// sense, the SpcfDynamicEntityType acts like another view of its target). This means override of 
				// optional attributes such as "specializesTypeString" won't be handled here, but an error will
				// be produced at the point where they don't match. This is intentional.
				AssertDynamicEntityTypesMatch(entityType, dynamicEntityTypeDto);
			}
			else
			{
				// Reached only for a new type with no ID and no customization target.
				SpcfAbstractEntityType specializedEntityType = null;
				string typeString = dynamicEntityTypeDto.SpecializesTypeString;

				// null indicates to use the defaults
				if (typeString == null)
				{
					typeString = SpcfEntityNamesAndTypes.EntityTypeString;
				}

				// dynamic types are mostly the default, though- the only advantage to specifying one as the 
				// specialized type is to pass it along back to the client for use in further specializations 
				// and customizations
				if (SpcfEntityNamesAndTypes.IsDynamicTypeString(typeString))
				{
					// A dynamic parent is looked up by simple name, model name and model version
					// all parsed from the one type string.
					specializedEntityType = SpcfAbstractEntityType.GetDynamicEntityType(SpcfEntityNamesAndTypes.GetSimpleTypeNameFromTypeString(typeString), SpcfEntityNamesAndTypes.GetSimpleModelNameFromTypeString(typeString), SpcfEntityNamesAndTypes.GetModelVersionFromTypeString(typeString));
				}
				else
				{
					Type specializedEntityClass = null;
					try
					{
						// A class that cannot be found is rethrown as SpcfUndefinedTypeException
						// so callers handle a single failure type.
						specializedEntityClass = SpcfEntityNamesAndTypes.GetTypeFromTypeString(typeString, false);
					}
					catch (SpcfClassNotFoundException e)
					{
						throw new SpcfUndefinedTypeException("Unable to resolve '" + typeString + "' to an actual type: " + e);
					}

					specializedEntityType = SpcfAbstractEntityType.GetEntityType(specializedEntityClass);
				}

				// must specify a valid entity type
				if (specializedEntityType == null)
				{
					// Either lookup can return null rather than throw, so a missing parent is
					// caught here.
					throw new SpcfUndefinedTypeException("Unable to resolve '" + typeString + "' to a dynamically specialized type for Dynamic Entity Type DTO '" + dynamicEntityTypeDto.Name + "'");
				}
				entityType = new ServerDynamicEntityType(dynamicEntityTypeDto.Name, specializedEntityType, dynamicEntityTypeDto.AllowDynamicSpecialization);
			}

			// the DTO represents "the truth" after enter the following code block, all differences
			// prtesent in the server object are going to be removed

			// source for dynamic properties against we will check the dynamic position
			ServerDynamicPropertyDefinition sourced = null;
			// Existing persistent properties are indexed by name before clearing; a later
			// duplicate name replaces an earlier one in the map.
			SpcfHashMap<string, ServerDynamicPropertyDefinition> existingByName = SpcfHashMap<object, object>.CreateInstance<string, ServerDynamicPropertyDefinition>();
			ISpcfIterator<ServerDynamicPropertyDefinition> existing = entityType.PersistentDynamicPropertyDefinitionsIterator;
			while (existing.HasNext())
			{
				sourced = existing.Next();
				existingByName.Add(sourced.Name, sourced);
			}
			// Clearing must follow the snapshot above, since the iterator reads the very
			// definitions being removed.
			EntityHelper.ClearForUpdate(entityType);

			ISpcfIterator<SpcfDynamicPropertyDefinitionDto> propertyDtos = dynamicEntityTypeDto.DynamicPropertyDefinitionCollection.Iterator;
			while (propertyDtos.HasNext())
			{
				SpcfDynamicPropertyDefinitionDto propertyDef = propertyDtos.Next();
				// Every DTO property is rebuilt, so a server property whose name is absent from
				// the DTO is dropped from the type.
				sourced = CopyToServerDynamicPropertyDefinition(propertyDef);
				ServerDynamicPropertyDefinition match = existingByName.GetItem(propertyDef.Name);
				// A property with a matching name keeps its old dynamic position; new names get
				// whatever position the server assigns.
				if (match != null)
				{
					//property already exists, we need to update some fields
					EntityHelper.SetDynamicPosition(sourced, match.DynamicPosition);
				}

				entityType.Add(sourced);
			}
			return entityType;
		}

		/// <summary>
		/// Never instantiated </summary>
		private SpcfMetadataDtoToServerTransforms()
		{
		}
	}

}
