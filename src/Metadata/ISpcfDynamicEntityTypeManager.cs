using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata {
	/// <summary>
	/// Contract for looking up, creating, saving and deleting dynamic and customizing entity types.
	/// The Find and Get methods return null when no type matches, as their comments state.
	/// </summary>
	public interface ISpcfDynamicEntityTypeManager {

		/**
		 * <p>
		 * Returns the SpcfDynamicEntityType that customizes the entity type with the supplied name or null.
		 * </p>
		 *
		 * @param typeString
		 *
		 * @return SpcfDynamicEntityType
		 */
		SpcfDynamicEntityType GetCustomizingType(
			String typeString);

		/**
		 * <p>
		 * Returns the SpcfDynamicEntityType with the supplied name or null if no such type has been registered with the EntityTypeManager
		 * </p>
		 *
		 * @param typeString
		 *
		 * @return SpcfDynamicEntityType
		 */
		SpcfDynamicEntityType FindDynamicEntityType(
			String typeString);

		/**
		 * <p>
		 * Returns the SpcfEffectiveEntityType with the supplied typestring or null if no such type has been registered with the EntityTypeManager
		 * </p>
		 *
		 * @param typeString
		 *
		 * @return SpcfEffectiveEntityType
		 */
		SpcfEffectiveEntityType FindEffectiveEntityType(
			String typeString);

		/**
		 * <p>
		 * Creates the requested spcfDynamicEntityType operation.
		 * </p>
		 *
		 * @param spcfDynamicEntityType
		 *
		 * @return SpcfDynamicEntityType
		 */
		SpcfDynamicEntityType CreateSpcfDynamicEntityType(
			SpcfDynamicEntityType spcfDynamicEntityType);

		/**
		 * @param spcfDynamicEntityType
		 *
		 * @return SpcfDynamicEntityType
		 */
		SpcfDynamicEntityType SaveSpcfDynamicEntityType(
			SpcfDynamicEntityType spcfDynamicEntityType);

		/**
		 * <p>
		 *  Call in order to free up all resources currently associated with
		 *  the provided persistent identifier.
		 * </p>
		 *
		 * @param id
		 */
		void DeleteSpcfDynamicEntityType(
			SpcfUniqueId id);

		/**
		 * <p>
		 * Return the specified SpcfDynamicEntityType via its identifier.
		 * </p>
		 *
		 * @param id
		 *
		 * @return SpcfDynamicEntityType
		 */
		SpcfDynamicEntityType FindSpcfDynamicEntityTypeById(
			SpcfUniqueId id);

		/**
		 * <p>
		 * Returns all of the SpcfDynamicEntityTypes matching the given criteria.
		 * </p>
		 *
		 * @param criteria
		 *
		 * @return SpcfList
		 */
		SpcfList<SpcfDynamicEntityType> FindSpcfDynamicEntityTypeByCriteria(
			SpcfCriteria criteria);

		/**
		 * <p>
		 * Returns all of the SpcfDynamicEntityTypes.
		 * </p>
		 *
		 * @return SpcfList
		 */
		SpcfList<SpcfDynamicEntityType> FindAllSpcfDynamicEntityType();
	}
}
