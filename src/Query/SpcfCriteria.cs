/*
 * Gathers query settings: a paging window made of a first-result index and a maximum count, and
 * three lists of paths, expressions and orderings. Each list is built per instance by
 * SpcfDataListFactory for its element type. A list can be swapped whole through its collection
 * setter, and the Add and Remove methods act on whichever list is current when they are called.
 * Items pass straight to the list with no checks in this class.
 */
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfCriteria
	{
		public virtual int FirstResult
		{
			get
			{
				return mFirstResult;
			}
			// Any int is stored unchanged, including negatives and zero.
			set
			{
				mFirstResult = value;
			}
		}

		public virtual int MaxResults
		{
			get
			{
				return mMaxResults;
			}
			set
			{
				mMaxResults = value;
			}
		}

		public virtual ISpcfDataList<SpcfPath> PathCollection
		{
			get
			{
				return mPath;
			}
			// Setting a new list drops the factory-built one, and later AddPath and RemovePath
			// calls go to the new list.
			set
			{
				mPath = value;
			}
		}

		public virtual void AddPath(SpcfPath path)
		{
			mPath.Add(path);
		}

		public virtual void RemovePath(SpcfPath path)
		{
			mPath.Remove(path);
		}

		public virtual ISpcfDataList<SpcfAbstractExpression> ExpressionCollection
		{
			get
			{
				return mExpression;
			}
			// As with paths, a replaced list becomes the target of AddExpression and
			// RemoveExpression.
			set
			{
				mExpression = value;
			}
		}

		public virtual void AddExpression(SpcfAbstractExpression expression)
		{
			mExpression.Add(expression);
		}

		public virtual void RemoveExpression(SpcfAbstractExpression expression)
		{
			mExpression.Remove(expression);
		}

		public virtual ISpcfDataList<SpcfCriteriaOrder> OrderCollection
		{
			get
			{
				return mOrder;
			}
			// As with paths, a replaced list becomes the target of AddOrder and RemoveOrder.
			set
			{
				mOrder = value;
			}
		}

		public virtual void AddOrder(SpcfCriteriaOrder order)
		{
			mOrder.Add(order);
		}

		public virtual void RemoveOrder(SpcfCriteriaOrder order)
		{
			mOrder.Remove(order);
		}

		/// <summary>
		/// Both paging fields start at -1 until a caller sets them.
		/// </summary>
		private int mFirstResult = -1;
		private int mMaxResults = -1;
		private ISpcfDataList<SpcfPath> mPath = SpcfDataListFactory.CreateInstance<SpcfPath>(typeof(SpcfPath));
		private ISpcfDataList<SpcfAbstractExpression> mExpression = SpcfDataListFactory.CreateInstance<SpcfAbstractExpression>(typeof(SpcfAbstractExpression));
		private ISpcfDataList<SpcfCriteriaOrder> mOrder = SpcfDataListFactory.CreateInstance<SpcfCriteriaOrder>(typeof(SpcfCriteriaOrder));
	}

}
