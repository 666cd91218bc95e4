using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil
{
	/// <summary>
	/// Represents a serializable property container.
	/// supports both static and dynamic properties.
	/// </summary>
	[Serializable()]
	public class SpcfEntityData
	{	
		/// <summary>
		/// Default serial version uid.
		/// </summary>
		private const long serialVersionUID = -6793575876245561881;
		
		private SpcfUniqueId mUniqueId;
		private string mTypeString;
		/// <summary>
		/// Starts at -1 rather than 0, which marks data that has not yet been given a version.
		/// </summary>
		private long mVersion = -1;

		/// <summary>
		/// Both maps start as null and are only set through the internal setters, so readers must
		/// handle a null map.
		/// </summary>
		private SpcfMap<string, object> mCustomFields;
		private SpcfMap<string, object> mDynamicProperties;

		/// <summary>
		/// Constructor for SpcfEntityData.
		/// </summary>		
		public SpcfEntityData()
		{
		}

		/// <summary>
		/// Sets custom field Map.
		/// USE of this method by the client code should be kept to MINIMUM.
		/// </summary>
		/// <seealso cref= "SpcfMap"/>
		/// <param name="customFields">: A SpcfMap in which CollectionClientMetadata 
		/// could be kept.</param> 
		internal void DoSetCustomFields(SpcfMap<string, object> customFields)
		{
			// Keeps the caller's map itself, not a copy, so later changes to it show here.
			mCustomFields = customFields;			
		}

		/// <summary>
		/// Returns custom field Map.
		/// </summary>
		/// <seealso cref= "SpcfMap"/>
		/// <returns>A SpcfMap containing CollectionClientMetadata</returns>
		internal SpcfMap<string, object> DoGetCustomFields()
		{
			return mCustomFields;
		}
		
		/// <summary>
		/// Sets dynamic properties Map.
		/// USE of this method by the client code should be kept to MINIMUM.
		/// </summary>
		/// <seealso cref= "SpcfMap"/>
        /// <param name="dynamicProperties">: A SpcfMap in which DynamicProperties
		/// property could be kept.</param>
		
		internal void DoSetDynamicProperties(SpcfMap<string, object> dynamicProperties)
		{
			// Stored by reference like the custom fields; passing null clears the dynamic
			// properties.
			mDynamicProperties = dynamicProperties;
		}
		
		/// <summary>
		/// Returns SpcfMap of dynamic properties.
		/// </summary>
		/// <seealso cref= "SpcfMap"/>
		/// <returns>A SpcfMap containing DynamicProperties</returns>
		internal SpcfMap<string, object> DoGetDynamicProperties() 
		{
			return mDynamicProperties;				
		}

		/// <summary>
		/// Return property value of <see cref="Id"/>
		/// </summary>
		public SpcfUniqueId Id
		{
			get
			{
				return mUniqueId;
			}
			set 
			{
				mUniqueId = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="TypeString"/>
		/// </summary>
		public string TypeString
		{
			get
			{
				return mTypeString;
			}
			set
			{
				mTypeString = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="Version"/>
		/// </summary>
		public long Version
		{
			get
			{
				return mVersion;
			}
			set
			{
				mVersion = value;
			}
		}
		
	}//--- END SpcfEntityData

}
