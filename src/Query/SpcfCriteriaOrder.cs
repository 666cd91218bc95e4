/*
 * Pairs a property identifier with a direction flag to form one ordering entry, the kind
 * SpcfCriteria keeps in its order list.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfCriteriaOrder
	{
		public virtual bool IsAscending
		{
			get
			{
				return mIsAscending;
			}
			set
			{
				mIsAscending = value;
			}
		}

		public virtual SpcfAbstractPropertyId Property
		{
			get
			{
				return mProperty;
			}
			set
			{
				mProperty = value;
			}
		}

		/// <summary>
		/// IsAscending reads false and Property reads null until set.
		/// </summary>
		private bool mIsAscending;
		private SpcfAbstractPropertyId mProperty;
	}

}
