using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{
	/// <summary>
	/// Represents the current definition of a type that 
	/// has been customized, extended or specialized.
	/// </summary>
	/// <pre>
	/// SpcfDynamicEntityType is a specialization of SpcfEntityData.
	/// </pre>
	/// <post>
	/// None.
	/// </post>
	/// <seealso cref= "SpcfEntityData"/>
	[Serializable()]
	public class SpcfDynamicEntityType : SpcfEntityData
	{
		private bool mAllowDynamicSpecialization;	
		private string mCustomizesTypeString;	
		/// <summary>
		/// Starts as an empty list from the factory, so adding works on a new instance without
		/// setting the collection first.
		/// </summary>
		private ISpcfDataList<SpcfDynamicPropertyDefinition> mDynamicPropertyDefinition = SpcfDataListFactory.CreateInstance<SpcfDynamicPropertyDefinition>(typeof(SpcfDynamicPropertyDefinition));
		private string mSpecializesTypeString;	
		private string mName;	

		/// <summary>
		/// Return property value of <see cref="AllowDynamicSpecialization"/>
		/// </summary>
		public virtual bool AllowDynamicSpecialization
		{
			get
			{
				return mAllowDynamicSpecialization;
			}
			set
			{
				this.mAllowDynamicSpecialization = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="CustomizesTypeString"/>
		/// </summary>
		public virtual string CustomizesTypeString
		{
			get
			{
				return mCustomizesTypeString;
			}
			set
			{
				this.mCustomizesTypeString = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="DynamicPropertyDefinitionCollection"/>
		/// </summary>
		public virtual ISpcfDataList<SpcfDynamicPropertyDefinition> DynamicPropertyDefinitionCollection
		{
			get
			{
				return mDynamicPropertyDefinition;
			}
			// Replaces the whole list; setting null makes the add and remove methods throw
			// afterwards.
			set
			{
				this.mDynamicPropertyDefinition = value;
			}
		}

		/// <summary>
		/// Adds an element to the mDynamicPropertyDefinition list
		/// </summary>
		/// <param name="dynamicPropertyDefinition"><see cref="SpcfDynamicPropertyDefinition"/></param>
		public virtual void AddDynamicPropertyDefinition(SpcfDynamicPropertyDefinition dynamicPropertyDefinition) 
		{
			// Passes straight to the list, so any check on duplicates or nulls is up to that list.
			mDynamicPropertyDefinition.Add(dynamicPropertyDefinition);
		}

		/// <summary>
		/// Removes an element from the mDynamicPropertyDefinition list
		/// </summary>
		/// <param name="dynamicPropertyDefinition"><see cref="SpcfDynamicPropertyDefinition"/></param>
		public virtual void RemoveDynamicPropertyDefinition(SpcfDynamicPropertyDefinition dynamicPropertyDefinition) 
		{
			// Removal relies on the list's own matching of the given definition.
			mDynamicPropertyDefinition.Remove(dynamicPropertyDefinition);
		}

		/// <summary>
		/// Return property value of <see cref="SpecializesTypeString"/>
		/// </summary>
		public virtual string SpecializesTypeString
		{
			get
			{
				return mSpecializesTypeString;
			}
			set
			{
				this.mSpecializesTypeString = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="Name"/>
		/// </summary>
		public virtual string Name
		{
			get
			{
				return mName;
			}
			set
			{
				this.mName = value;
			}
		}
	}//--- END SpcfDynamicEntityType

}
