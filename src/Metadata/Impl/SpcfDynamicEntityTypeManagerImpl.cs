/*
 * Implements the dynamic entity type manager by forwarding lookup, customization and saving to
 * static methods of SpcfMetadataService, and keeps no state of its own. The create and save
 * methods both go through the same Save call. The delete, by-id, by-criteria and find-all methods
 * never reach the service and throw SpcfUnsupportedOperationException instead.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.Impl
{
	/// <summary>
	/// Manager implementation class for the <see cref= "SpcfDynamicEntityType"/>  
	/// </summary>
	/// <seealso cref= "SpcfDynamicEntityType"></seealso> 
	public sealed class SpcfDynamicEntityTypeManagerImpl : ISpcfDynamicEntityTypeManager 
	{

		public SpcfDynamicEntityType CreateSpcfDynamicEntityType(SpcfDynamicEntityType spcfDynamicEntityType) 
		{
			// This does the same as SaveSpcfDynamicEntityType below: the entity goes to
			// SpcfMetadataService.Save, and whatever Save returns is passed back.
			return SpcfMetadataService.Save(spcfDynamicEntityType);
		}

		public SpcfDynamicEntityType FindDynamicEntityType(string typeString) 
		{
			// Lookup by type string goes through the service's Edit method, not through a separate
			// find call.
			return SpcfMetadataService.Edit(typeString);
		}

		public SpcfEffectiveEntityType FindEffectiveEntityType(string typeString) 
		{
			return SpcfMetadataService.GetEffectiveEntityType(typeString);
		}

		public SpcfDynamicEntityType GetCustomizingType(string typeString) 
		{
			return SpcfMetadataService.Customize(typeString);
		}

		public SpcfDynamicEntityType SaveSpcfDynamicEntityType(SpcfDynamicEntityType spcfDynamicEntityType) 
		{
			return SpcfMetadataService.Save(spcfDynamicEntityType);
		}

		public void DeleteSpcfDynamicEntityType(SpcfUniqueId id) 
		{
			// This throws before touching the service, so callers coming through the bridge get
			// this exception right after their debug trace is logged.
			throw new SpcfUnsupportedOperationException(
				"deleteSpcfDynamicEntityType", 0, 0, 
					SpcfArchitectureModuleEnum.DataAccess.Id);
		}

		public SpcfList<SpcfDynamicEntityType> FindSpcfDynamicEntityTypeByCriteria(SpcfCriteria criteria) 
		{
			throw new SpcfUnsupportedOperationException(
				"findSpcfDynamicEntityTypeByCriteria", 0, 0, 
					SpcfArchitectureModuleEnum.DataAccess.Id);
		}

		public SpcfList<SpcfDynamicEntityType> FindAllSpcfDynamicEntityType() 
		{
			throw new SpcfUnsupportedOperationException(
				"findAllSpcfDynamicEntityType", 0, 0, 
					SpcfArchitectureModuleEnum.DataAccess.Id);
		}

		public SpcfDynamicEntityType FindSpcfDynamicEntityTypeById(SpcfUniqueId id) 
		{
			throw new SpcfUnsupportedOperationException(
				"findSpcfDynamicEntityTypeById", 0, 0, 
					SpcfArchitectureModuleEnum.DataAccess.Id);
		}
	}
}
