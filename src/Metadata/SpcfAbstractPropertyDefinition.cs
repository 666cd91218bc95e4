using System;
using Intuit.Spc.Foundations.Portability;
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{
	/// <summary>
	/// Represents the most abstract definition of an attribute or 
	/// relationship regardless of its static or dynamic nature.
	/// </summary>
	/// <pre>
	/// SpcfAbstractPropertyDefinition is a specialization of SpcfEntityData.
	/// </pre>
	/// <post>
	/// None.
	/// </post>
	/// <seealso cref= "SpcfEntityData"/>
	[Serializable()]
	public class SpcfAbstractPropertyDefinition : SpcfEntityData
	{
		
		/// <summary>
		/// All fields start at their language defaults: false, null or 0 until set.
		/// </summary>
		private bool mCalculated;	
		private string mCalculation;	
		private string mCollectionTypeName;
		private SpcfUniqueId mDefiningEntityTypeId;
		/// <summary>
		/// Length, precision and scale are plain integers with no range check, so 0 means unset as
		/// much as zero.
		/// </summary>
		private int mLength;
		/// <summary>
		/// Limits are kept as strings so one definition can hold bounds for any property type.
		/// </summary>
		private string mMaximumValue;	
		private string mMinimumValue;	
		private string mModelElementType;
		/// <summary>
		/// Bounds are held as long values; nothing here checks that the lower bound stays at or
		/// below the upper bound.
		/// </summary>
		private long mMultiplicityLowerBound;
		private long mMultiplicityUpperBound;
		private string mName;	
		private bool mPersistent;
		private int mPrecision;
		private string mPropertyTypeString;	
		private string mRegularExpression;	
		private string mRelationDirection;
		private string mRelationType;
		private bool mRequired;
		private string mRoleName;
		private int mScale;

		/// <summary>
		/// Return property value of <see cref="Calculated"/>
		/// </summary>
		public virtual bool Calculated
		{
			get
			{
				return mCalculated;
			}
			set
			{
				this.mCalculated = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="Calculation"/>
		/// </summary>
		public virtual string Calculation
		{
			get
			{
				return mCalculation;
			}
			set
			{
				this.mCalculation = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="CollectionTypeName"/>
		/// </summary>
		public virtual string CollectionTypeName
		{
			get
			{
				return mCollectionTypeName;
			}
			set
			{
				this.mCollectionTypeName = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="DefiningEntityTypeId"/>
		/// </summary>
		public virtual SpcfUniqueId DefiningEntityTypeId
		{
			get
			{
				return mDefiningEntityTypeId;
			}
			set
			{
				this.mDefiningEntityTypeId = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="Length"/>
		/// </summary>
		public virtual int Length
		{
			get
			{
				return mLength;
			}
			set
			{
				this.mLength = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="MaximumValue"/>
		/// </summary>
		public virtual string MaximumValue
		{
			get
			{
				return mMaximumValue;
			}
			set
			{
				this.mMaximumValue = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="MinimumValue"/>
		/// </summary>
		public virtual string MinimumValue
		{
			get
			{
				return mMinimumValue;
			}
			set
			{
				this.mMinimumValue = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="ModelElementType"/>
		/// </summary>
		public virtual string ModelElementType
		{
			get
			{
				return mModelElementType;
			}
			set
			{
				this.mModelElementType = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="MultiplicityLowerBound"/>
		/// </summary>
		public virtual long MultiplicityLowerBound
		{
			get
			{
				return mMultiplicityLowerBound;
			}
			set
			{
				this.mMultiplicityLowerBound = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="MultiplicityUpperBound"/>
		/// </summary>
		public virtual long MultiplicityUpperBound
		{
			get
			{
				return mMultiplicityUpperBound;
			}
			set
			{
				this.mMultiplicityUpperBound = value;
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
		/// Return property value of <see cref="Persistent"/>
		/// </summary>
		public virtual bool Persistent
		{
			get
			{
				return mPersistent;
			}
			set
			{
				this.mPersistent = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="Precision"/>
		/// </summary>
		public virtual int Precision
		{
			get
			{
				return mPrecision;
			}
			set
			{
				this.mPrecision = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="PropertyTypeString"/>
		/// </summary>
		public virtual string PropertyTypeString
		{
			get
			{
				return mPropertyTypeString;
			}
			set
			{
				this.mPropertyTypeString = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="RegularExpression"/>
		/// </summary>
		public virtual string RegularExpression
		{
			get
			{
				return mRegularExpression;
			}
			set
			{
				this.mRegularExpression = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="RelationDirection"/>
		/// </summary>
		public virtual string RelationDirection
		{
			get
			{
				return mRelationDirection;
			}
			set
			{
				this.mRelationDirection = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="RelationType"/>
		/// </summary>
		public virtual string RelationType
		{
			get
			{
				return mRelationType;
			}
			set
			{
				this.mRelationType = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="Required"/>
		/// </summary>
		public virtual bool Required
		{
			get
			{
				return mRequired;
			}
			set
			{
				this.mRequired = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="RoleName"/>
		/// </summary>
		public virtual string RoleName
		{
			get
			{
				return mRoleName;
			}
			set
			{
				this.mRoleName = value;
			}
		}

		/// <summary>
		/// Return property value of <see cref="Scale"/>
		/// </summary>
		public virtual int Scale
		{
			get
			{
				return mScale;
			}
			set
			{
				this.mScale = value;
			}
		}
	}//--- END SpcfAbstractPropertyDefinition

}
