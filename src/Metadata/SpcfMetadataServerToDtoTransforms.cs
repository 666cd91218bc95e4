namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{

	using Intuit.Spc.Foundations.Portability.Collections;
	using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
	using SpcfAbstractEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfAbstractEntityType;
	using ServerAbstractPropertyDefinition = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfAbstractPropertyDefinition;
	using ServerDynamicEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicEntityType;
	using ServerDynamicPropertyDefinition = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicPropertyDefinition;
	using SpcfEntityNamesAndTypes = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityNamesAndTypes;
	using SpcfEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityType;
	using ServerPropertyDefinition = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfPropertyDefinition;
	using SpcfAbstractPropertyDefinitionDto = SpcfAbstractPropertyDefinition;
	using SpcfDynamicEntityTypeDto = SpcfDynamicEntityType;
	using SpcfDynamicPropertyDefinitionDto = SpcfDynamicPropertyDefinition;
	using SpcfEffectiveEntityTypeDto = SpcfEffectiveEntityType;
	using SpcfPropertyDefinitionDto = SpcfPropertyDefinition;
	using SpcfParamValidator = Intuit.Spc.Foundations.Portability.SpcfParamValidator;

	/// <summary>
	/// Provides consistent conversions from Dynamic Metadata server entity objects to DTOs
	/// </summary>
	public sealed class SpcfMetadataServerToDtoTransforms
	{

		/// <summary>
		/// Copies the metadata object SpcfAbstractPropertyDefinition to an instance of SpcfAbstractPropertyDefinition
		/// </summary>
		private static void CopyToAbstractPropertyDefinitionDto(ServerAbstractPropertyDefinition source, SpcfAbstractPropertyDefinitionDto dto)
		{
			dto.Id = source.Id;
			dto.Version = source.Version;
			// DefiningEntityType must be non-null or this throws.
			dto.DefiningEntityTypeId = source.DefiningEntityType.Id;
			dto.Name = source.Name;
			string typeString = source.TypeString;
			// The type string is split into its base type and collection name; the base part is
			// what CopyToServerDynamicPropertyDefinition later matches on.
			dto.PropertyTypeString = SpcfEntityNamesAndTypes.BaseTypeString(typeString);
			dto.CollectionTypeName = SpcfEntityNamesAndTypes.GetCollectionTypeNameFromTypeString(typeString);

			dto.Required = source.Required;
			dto.Persistent = source.Persistent;
			dto.Calculated = source.Calculated;
			dto.Calculation = source.Calculation;
			dto.MinimumValue = source.MinimumValue;
			dto.MaximumValue = source.MaximumValue;
			dto.Scale = source.Scale;
			dto.Precision = source.Precision;
			dto.Length = source.Length;
			dto.RegularExpression = source.RegularExpression;

			dto.ModelElementType = source.ModelElementType;
			dto.RelationType = source.RelationType;
			dto.RelationDirection = source.RelationDirection;
			dto.RoleName = source.RoleName;
			dto.MultiplicityLowerBound = source.MultiplicityLowerBound;
			dto.MultiplicityUpperBound = source.MultiplicityUpperBound;
		}

		/// <summary>
		/// Copies the metadata object SpcfPropertyDefinition to an instance of SpcfPropertyDefinition
		/// </summary>
		private static SpcfPropertyDefinitionDto CopyToPropertyDefinitionDto(ServerPropertyDefinition source)
		{
			SpcfPropertyDefinitionDto propertyDefinitionDto = new SpcfPropertyDefinitionDto();
			CopyToAbstractPropertyDefinitionDto(source, propertyDefinitionDto);

			return propertyDefinitionDto;
		}

		/// <summary>
		/// Copies the metadata object SpcfDynamicPropertyDefinition to an instance of SpcfDynamicPropertyDefinition
		/// </summary>
		private static SpcfDynamicPropertyDefinitionDto CopyToDynamicPropertyDefinitionDto(ServerDynamicPropertyDefinition source)
		{
			SpcfDynamicPropertyDefinitionDto dynamicPropertyDefinitionDto = new SpcfDynamicPropertyDefinitionDto();
			CopyToAbstractPropertyDefinitionDto(source, dynamicPropertyDefinitionDto);

			return dynamicPropertyDefinitionDto;
		}

		/// <summary>
		/// Copies the metadata object SpcfEntityType closure to an instance of SpcfEffectiveEntityType
		/// </summary>
		internal static SpcfEffectiveEntityTypeDto CopyToEffectiveEntityTypeDto(SpcfAbstractEntityType source)
		{
			// A null source is rejected before any field is copied.
			SpcfParamValidator.CheckIsNotNull(source, "source");

			SpcfEffectiveEntityTypeDto effectiveEntityTypeDto = new SpcfEffectiveEntityTypeDto();

			effectiveEntityTypeDto.Id = source.Id;
			effectiveEntityTypeDto.Version = source.Version;
			effectiveEntityTypeDto.AllowSpecialization = source.AllowSpecialization;
			effectiveEntityTypeDto.AllowDynamicSpecialization = source.AllowDynamicSpecialization;
			effectiveEntityTypeDto.AllowExtension = source.AllowExtension;
			effectiveEntityTypeDto.AllowCustomization = source.AllowCustomization;
			effectiveEntityTypeDto.SpecializesTypeString = source.SpecializesTypeString;

			// Dynamic types build their type string from name, model name and model version, while
			// static types report their own type string plus extends and alias.
			if (source.IsDynamic())
			{
				// The IsDynamic check above is what keeps this cast and the one below from
				// failing.
				ServerDynamicEntityType dynamicEntityType = (ServerDynamicEntityType)source;
				effectiveEntityTypeDto.CustomizesTypeString = dynamicEntityType.CustomizesTypeString;
				effectiveEntityTypeDto.Name = dynamicEntityType.Name;
				effectiveEntityTypeDto.TypeString = SpcfEntityNamesAndTypes.CreateFullDynamicTypeName(dynamicEntityType.Name,dynamicEntityType.ModelName, dynamicEntityType.ModelVersion);
			}
			else
			{
				SpcfEntityType metadataSource = (SpcfEntityType)source;
				effectiveEntityTypeDto.TypeString = metadataSource.TypeString;
				effectiveEntityTypeDto.ExtendsTypeString = metadataSource.ExtendsTypeString;
				effectiveEntityTypeDto.ModelAlias = metadataSource.ModelAlias;
			}

			// these will some part will be redundant over collections assembled by DynamicEntityType entityType (see above block), but the assumption is the
			// server doesn't care about the transient ones

			// rather than redo just traverse the collection closure and add each directly to the output collection
			ISpcfIterator<ServerPropertyDefinition> propertyClosureIterator = source.PropertyDefinitionsClosure.Iterator;
			ISpcfDataList<SpcfPropertyDefinitionDto> propertyDtoCollection = SpcfDataListFactory.CreateInstance<SpcfPropertyDefinitionDto>(typeof(SpcfPropertyDefinitionDto));
			while (propertyClosureIterator.HasNext())
			{
				propertyDtoCollection.Add(CopyToPropertyDefinitionDto(propertyClosureIterator.Next()));
			}
			effectiveEntityTypeDto.PropertyDefinitionCollection = propertyDtoCollection;

			// rather than redo just traverse the collection closure and add each directly to the output collection
			ISpcfIterator<ServerDynamicPropertyDefinition> dynamicPropertyClosureIterator = source.DynamicPropertyDefinitionsClosure.Iterator;
			ISpcfDataList<SpcfDynamicPropertyDefinitionDto> dynamicPropertyDtoCollection = SpcfDataListFactory.CreateInstance<SpcfDynamicPropertyDefinitionDto>(typeof(SpcfDynamicPropertyDefinitionDto));
			while (dynamicPropertyClosureIterator.HasNext())
			{
				dynamicPropertyDtoCollection.Add(CopyToDynamicPropertyDefinitionDto(dynamicPropertyClosureIterator.Next()));
			}
			effectiveEntityTypeDto.DynamicPropertyDefinitionCollection = dynamicPropertyDtoCollection;

			return effectiveEntityTypeDto;
		}

		/// <summary>
		/// Copies the metadata object SpcfDynamicEntityType to an instance of SpcfDynamicEntityType,
		/// that is a Dynamic Entity Type, as represented with a DTO.
		/// </summary>
		/// <param name="source"> the object whose state to use as the source of data (this object
		/// will be copied and not referenced) </param>
		/// <returns> the resulting Dynamic Entity Type copy </returns>
		internal static SpcfDynamicEntityTypeDto CopyToDynamicEntityTypeDto(ServerDynamicEntityType source)
		{
			// Unlike the effective copy, a null source has no explicit check and fails at the
			// first property read.
			SpcfDynamicEntityTypeDto dynamicEntityTypeDto = new SpcfDynamicEntityTypeDto();

			dynamicEntityTypeDto.Id = source.Id;
			dynamicEntityTypeDto.Version = source.Version;
			dynamicEntityTypeDto.Name = source.Name;
			dynamicEntityTypeDto.SpecializesTypeString = source.SpecializesTypeString;
			dynamicEntityTypeDto.CustomizesTypeString = source.CustomizesTypeString;
			dynamicEntityTypeDto.AllowDynamicSpecialization = source.AllowDynamicSpecialization;

			// rather than redo just traverse the collection closure and add each directly to the output collection
			ISpcfIterator<ServerDynamicPropertyDefinition> dynamicPropertyClosureIterator = source.PersistentDynamicPropertyDefinitionsIterator;
			ISpcfDataList<SpcfDynamicPropertyDefinitionDto> dynamicPropertyDtoCollection = SpcfDataListFactory.CreateInstance<SpcfDynamicPropertyDefinitionDto>(typeof(SpcfDynamicPropertyDefinitionDto));
			while (dynamicPropertyClosureIterator.HasNext())
			{
				dynamicPropertyDtoCollection.Add(CopyToDynamicPropertyDefinitionDto(dynamicPropertyClosureIterator.Next()));
			}
			dynamicEntityTypeDto.DynamicPropertyDefinitionCollection = dynamicPropertyDtoCollection;

			return dynamicEntityTypeDto;
		}

		/// <summary>
		/// Never instantiated </summary>
		private SpcfMetadataServerToDtoTransforms()
		{
		}
	}

}
