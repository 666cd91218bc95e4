/*
 * Holds a list of property identifiers as path segments, the kind SpcfCriteria keeps in its path
 * list.
 */
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfPath
	{
		public virtual ISpcfDataList<SpcfAbstractPropertyId> SegmentCollection
		{
			get
			{
				return mSegment;
			}
			// Setting a new list drops the factory-built one, and AddSegment and RemoveSegment
			// then act on the new list.
			set
			{
				mSegment = value;
			}
		}

		public virtual void AddSegment(SpcfAbstractPropertyId segment)
		{
			mSegment.Add(segment);
		}

		public virtual void RemoveSegment(SpcfAbstractPropertyId segment)
		{
			mSegment.Remove(segment);
		}

		/// <summary>
		/// Each path gets its own list from SpcfDataListFactory, so segments are never shared
		/// between paths unless a caller assigns one list to both.
		/// </summary>
		private ISpcfDataList<SpcfAbstractPropertyId> mSegment = SpcfDataListFactory.CreateInstance<SpcfAbstractPropertyId>(typeof(SpcfAbstractPropertyId));
	}

}
