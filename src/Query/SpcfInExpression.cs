/*
 * Holds a list of string values for a property expression. The list is built per instance by
 * SpcfDataListFactory, and values are added or removed through it.
 */
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfInExpression : SpcfAbstractPropertyExpression
	{
		public virtual ISpcfDataList<string> InValueCollection
		{
			get
			{
				return mInValue;
			}
			// Setting a new list drops the factory-built one, and AddInValue and RemoveInValue
			// then act on it.
			set
			{
				mInValue = value;
			}
		}

		/// <summary>
		/// Unlike the string properties elsewhere, an empty string is added as given and not turned
		/// into null.
		/// </summary>
		public virtual void AddInValue(string inValue)
		{
			mInValue.Add(inValue);
		}

		public virtual void RemoveInValue(string inValue)
		{
			mInValue.Remove(inValue);
		}

		private ISpcfDataList<string> mInValue = SpcfDataListFactory.CreateInstance<string>(typeof(string));
	}

}
