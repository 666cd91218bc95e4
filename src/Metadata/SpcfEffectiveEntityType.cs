using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{
	/// <summary>
	/// Represents the current definition of an Entity Type. The
	/// default values, while in transient and detached mode, are
	/// defined by the current contents of model in the file
	/// system and default customizations.
	/// </summary>
	/// <pre>
	/// SpcfEffectiveEntityType is a specialization of SpcfEntityData.
	/// </pre>
	/// <post>
	/// None.
	/// </post>
	/// <seealso cref= "SpcfEntityData"/>
	[Serializable()]
	public class SpcfEffectiveEntityType : SpcfEntityData
	{
		
		/// <summary>
		/// The four allow flags default to false, so a new instance permits no customization,
		/// extension or specialization until set.
		/// </summary>
		private bool mAllowCustomization;	
		private bool mAllowDynamicSpecialization;	
		private bool mAllowExtension;	
		private bool mAllowSpecialization;	
		private string mCustomizesTypeString;	
		private string mExtendsTypeString;	
		/// <summary>
		/// Static and dynamic property definitions are kept in two separate lists, each created
		/// empty so add and remove work at once.
		/// </summary>
		private ISpcfDataList<SpcfPropertyDefinition> mPropertyDefinition = SpcfDataListFactory.CreateInstance<SpcfPropertyDefinition>(typeof(SpcfPropertyDefinition));
		private ISpcfDataList<SpcfDynamicPropertyDefinition> mDynamicPropertyDefinition = SpcfDataListFactory.CreateInstance<SpcfDynamicPropertyDefinition>(typeof(SpcfDynamicPropertyDefinition));
		private string mModelAlias;	
		private string mName;	
		private string mSpecializesTypeString;	

		/// <summary>
		/// Return property value of <see cref="AllowCustomization"/>
		/// </summary>
		public virtual bool AllowCustomization
		{
			get
			{
				return mAllowCustomization;
			}
			set
			{
				this.mAllowCustomization = value;
			}
		}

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
		/// Return property value of <see cref="AllowExtension"/>
		/// </summary>
		public virtual bool AllowExtension
		{
			get
			{
				return mAllowExtension;
			}
			set
			{
				this.mAllowExtension = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="AllowSpecialization"/>
		/// </summary>
		public virtual bool AllowSpecialization
		{
			get
			{
				return mAllowSpecialization;
			}
			set
			{
				this.mAllowSpecialization = value;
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
		/// Return property value of <see cref="ExtendsTypeString"/>
		/// </summary>
		public virtual string ExtendsTypeString
		{
			get
			{
				return mExtendsTypeString;
			}
			set
			{
				this.mExtendsTypeString = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="PropertyDefinitionCollection"/>
		/// </summary>
		public virtual ISpcfDataList<SpcfPropertyDefinition> PropertyDefinitionCollection
		{
			get
			{
				return mPropertyDefinition;
			}
			// Replaces the list outright; a null value breaks the add and remove methods that
			// follow.
			set
			{
				this.mPropertyDefinition = value;
			}
		}

		/// <summary>
		/// Adds an element to the mPropertyDefinition list
		/// </summary>
		/// <param name="propertyDefinition"><see cref="SpcfPropertyDefinition"/></param>
		public virtual void AddPropertyDefinition(SpcfPropertyDefinition propertyDefinition) 
		{
			// Adds to the static list only; dynamic definitions go through
			// AddDynamicPropertyDefinition.
			mPropertyDefinition.Add(propertyDefinition);
		}

		/// <summary>
		/// Removes an element from the mPropertyDefinition list
		/// </summary>
		/// <param name="propertyDefinition"><see cref="SpcfPropertyDefinition"/></param>
		public virtual void RemovePropertyDefinition(SpcfPropertyDefinition propertyDefinition) 
		{
			mPropertyDefinition.Remove(propertyDefinition);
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
			// Like the static list, this setter swaps the list itself and does not copy the
			// entries.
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
			// Adds to the dynamic list only, leaving the static definitions unchanged.
			mDynamicPropertyDefinition.Add(dynamicPropertyDefinition);
		}

		/// <summary>
		/// Removes an element from the mDynamicPropertyDefinition list
		/// </summary>
		/// <param name="dynamicPropertyDefinition"><see cref="SpcfDynamicPropertyDefinition"/></param>
		public virtual void RemoveDynamicPropertyDefinition(SpcfDynamicPropertyDefinition dynamicPropertyDefinition) 
		{
			mDynamicPropertyDefinition.Remove(dynamicPropertyDefinition);
		}

		/// <summary>
		/// Return property value of <see cref="ModelAlias"/>
		/// </summary>
		public virtual string ModelAlias
		{
			get
			{
				return mModelAlias;
			}
			set
			{
				this.mModelAlias = value;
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
	}//--- END SpcfEffectiveEntityType

}
