using System;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{

	using SpcfAbstractEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfAbstractEntityType;
	using ServerDynamicEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicEntityType;
	using SpcfEntityNamesAndTypes = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityNamesAndTypes;
	using SpcfEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityType;
	using ISpcfRepository = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.ISpcfRepository;
	using SpcfClassNotFoundException = Intuit.Spc.Foundations.Portability.Reflect.SpcfClassNotFoundException;
	using SpcfModelConstraintException = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception.SpcfModelConstraintException;
	using SpcfUndefinedTypeException = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception.SpcfUndefinedTypeException;
	using SpcfComponentFactory = Intuit.Spc.Foundations.Component.Factory.SpcfComponentFactory;

	/// <summary>
	/// Provides consistent usage of metadata services
	/// </summary>
	public sealed class SpcfMetadataService
	{

		// added because of DynamicEntityTypeHandler, given it doesn't have access to this
		// eventually the repository interface should be refactored an simplified, and
		// should take a model id... the whole model id section in getIdentifiedHandles()
		// is a bit useless though, since the User model is the only one supported ("default").
		public static string DynamicEntityTypeManagerRepositoryKey
		{
			// Used as a repository lookup key; callers must use this exact string.
			get
			{
				return "DynamicEntityTypeManager";
			}
		}

		public static string DynamicEntityTypeManagerClientRepositoryKey
		{
			get
			{
				return "DynamicEntityTypeManagerClient";
			}
		}

		/// <summary>
		/// Provided because this is a frequently used method and because the system must look
		/// for the retrieved type. </summary>
		/// <param name="typeString"> the entity type suitable for finding the type </param>
		/// <returns> the fetched entity type </returns>
		/// <exception cref="SpcfUndefinedTypeException"> if the type string doesn not refer to
		/// a type that exists </exception>
		internal static SpcfEntityType GetServerEntityType(string typeString)
		{
			// Resolution happens in two steps: the type string to a CLR type, then that type to
			// its registered entity type; either step failing raises SpcfUndefinedTypeException.
			Type actualClass = null;
			try
			{
				actualClass = SpcfEntityNamesAndTypes.GetTypeFromTypeString(typeString, false);
			}
			catch (SpcfClassNotFoundException e)
			{
				throw new SpcfUndefinedTypeException("Unable to resolve '" + typeString + "' to an actual type: " + e);
			}
			SpcfEntityType entityType = SpcfAbstractEntityType.GetEntityType(actualClass);
			if (entityType == null)
			{
				throw new SpcfUndefinedTypeException("Unable to resolve '" + typeString + "' to an Entity Type");
			}
			return entityType;
		}

		/// <summary>
		/// Provided because this is a frequently used method and because the system must look
		/// for the retrieved type. </summary>
		/// <param name="specializedTypeStringOrName"> the type string or name suitable for finding the type </param>
		/// <returns> the fetched entity type </returns>
		/// <exception cref="SpcfUndefinedTypeException"> if the type string doesn't refer to
		/// a type that exists </exception>
		internal static ServerDynamicEntityType GetServerDynamicEntityType(string specializedTypeStringOrName)
		{
			ServerDynamicEntityType dynamicEntityType = null;
			// A valid dynamic type string is split into name, model and version; anything else is
			// looked up as a bare name.
			if (SpcfEntityNamesAndTypes.IsValidTypeString(specializedTypeStringOrName, false, false, true))
			{
				dynamicEntityType = SpcfAbstractEntityType.GetDynamicEntityType(SpcfEntityNamesAndTypes.GetSimpleTypeNameFromTypeString(specializedTypeStringOrName), SpcfEntityNamesAndTypes.GetSimpleModelNameFromTypeString(specializedTypeStringOrName), SpcfEntityNamesAndTypes.GetModelVersionFromTypeString(specializedTypeStringOrName));
			}
			else
			{
				dynamicEntityType = SpcfAbstractEntityType.GetDynamicEntityType(specializedTypeStringOrName);
			}
			if (dynamicEntityType == null)
			{
				throw new SpcfUndefinedTypeException("Unable to resolve '" + specializedTypeStringOrName + "' to a Dynamic Entity Type");
			}
			return dynamicEntityType;
		}

		/// <summary>
		/// Provides a way to retrieve information about an entity type, whether it's underlying
		/// type is a server chained/inherited entity type (i.e., a dispatcher of plugged-in subclasses),
		/// a server specialized metadata type (e.g., a specialized parent/child hierarchal entity type)
		/// or a dynamically specialized server metadata type and given the requirement a reference to a 
		/// client entity type metadata type is returned.
		/// </summary>
		public static SpcfEffectiveEntityType GetEffectiveEntityType(string typeString)
		{
			// Strings valid as static type strings go to the static lookup; everything else is
			// tried as a dynamic type.
			if (SpcfEntityNamesAndTypes.IsValidTypeString(typeString, false, true, false))
			{
				return SpcfMetadataServerToDtoTransforms.CopyToEffectiveEntityTypeDto(GetServerEntityType(typeString));
			}
			else
			{
				return SpcfMetadataServerToDtoTransforms.CopyToEffectiveEntityTypeDto(GetServerDynamicEntityType(typeString));
			}
		}

		/// <summary>
		/// Create a dynamic specialization of the given model entity type. This method does not persist
		/// to the server at all, it's sue is demonstrative of how to take a model entity type and use
		/// it to produce a customized definition, and eventually to produce a JSON representation of that
		/// customized definition. This whole process may actually be automated in the server side code
		/// since the entity type is now transportable from an evolution standpoint.
		/// </summary>
		public static SpcfDynamicEntityType Specialize(string name, string specializedTypeStringOrName, bool allowDynamicSpecialization)
		{
			SpcfAbstractEntityType parentType = null;
			// The parent is resolved the same way as in GetEffectiveEntityType, so a bad string
			// throws SpcfUndefinedTypeException.
			if (SpcfEntityNamesAndTypes.IsValidTypeString(specializedTypeStringOrName, false, true, false))
			{
				parentType = GetServerEntityType(specializedTypeStringOrName);
			}
			else
			{
				parentType = GetServerDynamicEntityType(specializedTypeStringOrName);
			}
			if (!parentType.AllowsDynamicSpecialization())
			{
				throw new SpcfModelConstraintException(parentType.EntityInfo.SafeDisplayName + " does not allow dynamic specialization");
			}
			// The result is an unsaved DTO with no ID and no properties, so Save takes the
			// new-type path.
			SpcfDynamicEntityType entityType = new SpcfDynamicEntityType();
			entityType.Name = name;
			// The parent's canonical type string is stored even when the caller passed a bare
			// name.
			entityType.SpecializesTypeString = parentType.TypeString;
			entityType.AllowDynamicSpecialization = allowDynamicSpecialization;
			return entityType;
		}

		/// <summary>
		/// Tests the given entity type to see if it's of a realm that can actually be changed at runtime. </summary>
		/// <param name="name"> the name of the type under test, used to qualify an exception </param>
		/// <param name="dynamicEntityType"> the type to test </param>
		/// <exception cref="SpcfModelConstraintException"> if the realm is to strict to be modified </exception>
		private static void AssertTypeIsModifiable(string name, ServerDynamicEntityType dynamicEntityType)
		{
			// A null type is reported under the caller's label, since there is no entity to name.
			if (dynamicEntityType == null)
			{
				throw new SpcfModelConstraintException(name + " cannot be modified at runtime");
			}
			if (!dynamicEntityType.IsRealmScoped())
			{
				throw new SpcfModelConstraintException(dynamicEntityType.EntityInfo.SafeDisplayName + "' cannot be modified at runtime");
			}
		}

		/// <summary>
		/// Creates a strictly <em>in memory</em> dynamic sub-type (customization) of the given model entity
		/// type, as defined by its type string. The returned instance will need to be persisted
		/// by calling method save(SpcfDynamicEntityType) and put into use. The resulting DTO has meta meta data
		/// in it that refers to the type and model it specializes, and comes with a supporting, unpersisted
		/// SpcfModelRealm instance. A customized type is not (quite) an instance of a type- users define instances
		/// of a customized type.
		/// <p>
		/// WARNING: customization (as opposed to dynamic specialization) is not ready for production use.
		/// Mostly this is an issue of security in how things are keyed against the database, which ends
		/// up having an impact what customization records are grabbed for a customized type once it has
		/// been exposed (by relying upon their blindly accepted string qualification).
		/// </p>
		/// </summary>
		public static SpcfDynamicEntityType Customize(string typeString)
		{
			// The realm check runs after the customization is built, so an unmodifiable type is
			// still created before the exception is thrown.
			ServerDynamicEntityType customization = ServerDynamicEntityType.Customize(GetServerEntityType(typeString));
			AssertTypeIsModifiable("Customization of '" + typeString + "'", customization);
			return SpcfMetadataServerToDtoTransforms.CopyToDynamicEntityTypeDto(customization);
		}

		/// <summary>
		/// Gets an entity type with the specified name for modification
		/// </summary>
		/// <param name="name"> the name of the entity type </param>
		/// <returns> the dto entity </returns>
		public static SpcfDynamicEntityType Edit(string name)
		{
			// get the server variant that we can use to prime a dynamic entity type with metadata
			ServerDynamicEntityType serverVariant = SpcfAbstractEntityType.GetDynamicEntityTypeForUpdate(GetServerDynamicEntityType(name).Id);
			// A missing name has already thrown inside GetServerDynamicEntityType; this guards the
			// update lookup and the realm.
			AssertTypeIsModifiable("Dynamic Entity Type '" + name + "'", serverVariant);
			return SpcfMetadataServerToDtoTransforms.CopyToDynamicEntityTypeDto(serverVariant);
		}

		/// <summary>
		/// Saves a DTO dynamic entity type to the server. The given entity may already be paired
		/// with a server side entity type. In that case, the operation is an update (an insert operation
		/// should only be performed on server side newly created dynamic types. </summary>
		/// <param name="dynamicEntityType"> the client side object to save </param>
		/// <returns> the copy of the now saved (updated) object </returns>
		public static SpcfDynamicEntityType Save(SpcfDynamicEntityType dynamicEntityType)
		{
			// Every DTO consistency check and property rebuild happens in this conversion, before
			// the repository is reached.
			ServerDynamicEntityType entityType = SpcfMetadataDtoToServerTransforms.CopyToServerDynamicEntityType(dynamicEntityType);
			// don't doing any SpcfModelDef wrapping or unwrapping

			// let the repository decide whether this is an insert or an update operation
			ISpcfRepository repository = SpcfComponentFactory.Instance.GetComponent<ISpcfRepository>("Repository");

			// bummer: SpcfAbstractEntityType.save() doesn't work for updates
			entityType = repository.Save<ServerDynamicEntityType>(entityType);
			// don't doing any SpcfModelDef wrapping or unwrapping

			return SpcfMetadataServerToDtoTransforms.CopyToDynamicEntityTypeDto(entityType);
		}

		/// <summary>
		/// never instantiated </summary>
		private SpcfMetadataService()
		{
		}
	}

}
