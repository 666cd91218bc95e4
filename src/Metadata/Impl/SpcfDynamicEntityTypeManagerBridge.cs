/*
 * Wraps another implementation of the same dynamic entity type manager interface and adds debug
 * tracing to each call. Every method first logs its name and arguments, but only when the static
 * logger exists and has debug enabled. It then forwards the same arguments to the wrapped instance
 * and returns that instance's result unchanged. Exceptions from the wrapped manager therefore
 * reach the caller as they are.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.ClientUtil;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;
using Intuit.Spc.Foundations.Primary.Logging;
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata.Impl
{
	/// <summary>
	/// Manager class bridge for <see cref= "SpcfDynamicEntityType"/>  
	/// </summary>
	/// <seealso cref= "SpcfDynamicEntityType"></seealso> 
	public sealed class SpcfDynamicEntityTypeManagerBridge : ISpcfDynamicEntityTypeManager 
	{
		/// <summary>
		/// This logger is shared by all instances, and each method checks it for null before use,
		/// so a missing logger skips tracing instead of failing the call.
		/// </summary>
		private static readonly SpcfLogger mLogger = SpcfLogManager.GetLogger(typeof(SpcfDynamicEntityTypeManagerBridge));

		/// <summary>
		/// Each bridge builds its own inner manager when it is constructed, and all nine methods
		/// below forward to it, so changing this initializer changes what every call does.
		/// </summary>
		private ISpcfDynamicEntityTypeManager mImplClass = new SpcfDynamicEntityTypeManagerImpl();

		public SpcfDynamicEntityType GetCustomizingType(string typeString) 
		{
			// Checking IsDebugEnabled first means the name and value arrays are only allocated
			// when the trace will actually be written.
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				mLogger.LogMethod("GetCustomizingType", 
					new string[] { "typeString"}, 
					new object[] { typeString}
				);
			}

			// The type string is passed through without validation, so a null value reaches the
			// inner manager as it is.
			return mImplClass.GetCustomizingType(typeString);
		}

 		public SpcfDynamicEntityType FindDynamicEntityType(string typeString) 
		{
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				mLogger.LogMethod("FindDynamicEntityType", 
					new string[] { "typeString"}, 
					new object[] { typeString}
				);
			}

			return mImplClass.FindDynamicEntityType(typeString);
		}

		public SpcfEffectiveEntityType FindEffectiveEntityType(string typeString) 
		{
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				mLogger.LogMethod("FindEffectiveEntityType", 
					new string[] { "typeString"}, 
					new object[] { typeString}
				);
			}

			return mImplClass.FindEffectiveEntityType(typeString);
		}

		public SpcfDynamicEntityType CreateSpcfDynamicEntityType(SpcfDynamicEntityType spcfDynamicEntityType) 
		{
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				// Object arguments are logged by their ToString text. A null argument is logged as
				// null rather than dereferenced, which would otherwise throw
				// NullReferenceException inside the tracing code.
				mLogger.LogMethod("CreateSpcfDynamicEntityType", 
					new string[] { "spcfDynamicEntityType"}, 
					new object[] { spcfDynamicEntityType == null ? null : spcfDynamicEntityType.ToString()}
				);
			}

			return mImplClass.CreateSpcfDynamicEntityType(spcfDynamicEntityType);
		}

		public SpcfDynamicEntityType SaveSpcfDynamicEntityType(SpcfDynamicEntityType spcfDynamicEntityType) 
		{
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				mLogger.LogMethod("SaveSpcfDynamicEntityType", 
					new string[] { "spcfDynamicEntityType"}, 
					new object[] { spcfDynamicEntityType == null ? null : spcfDynamicEntityType.ToString()}
				);
			}

			return mImplClass.SaveSpcfDynamicEntityType(spcfDynamicEntityType);
		}

		public void DeleteSpcfDynamicEntityType(SpcfUniqueId id) 
		{
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				mLogger.LogMethod("DeleteSpcfDynamicEntityType", 
					new string[] { "id"}, 
					new object[] { id == null ? null : id.ToString()}
				);
			}

			// There is no return value to pass back, so the bridge only forwards the call, and any
			// exception raised there surfaces after the trace has been written.
			mImplClass.DeleteSpcfDynamicEntityType(id);
		}

		public SpcfDynamicEntityType FindSpcfDynamicEntityTypeById(SpcfUniqueId id) 
		{
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				mLogger.LogMethod("FindSpcfDynamicEntityTypeById", 
					new string[] { "id"}, 
					new object[] { id == null ? null : id.ToString()}
				);
			}

			return mImplClass.FindSpcfDynamicEntityTypeById(id);
		}

		public SpcfList<SpcfDynamicEntityType> FindSpcfDynamicEntityTypeByCriteria(SpcfCriteria criteria) 
		{
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				mLogger.LogMethod("FindSpcfDynamicEntityTypeByCriteria", 
					new string[] { "criteria"}, 
					new object[] { criteria == null ? null : criteria.ToString()}
				);
			}

			return mImplClass.FindSpcfDynamicEntityTypeByCriteria(criteria);
		}

		public SpcfList<SpcfDynamicEntityType> FindAllSpcfDynamicEntityType() 
		{
			if (mLogger != null && mLogger.IsDebugEnabled()) 
			{
				// This method has no parameters, so both the name array and the value array are
				// passed as null rather than as empty arrays.
				mLogger.LogMethod("FindAllSpcfDynamicEntityType", null, null);
			}

			return mImplClass.FindAllSpcfDynamicEntityType();
		}

	}
}
