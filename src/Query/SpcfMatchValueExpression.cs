/*
 * Pairs a string value with a comparison kind for a property expression; the kind starts as
 * SpcfMatchValueKind.LessThan.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfMatchValueExpression : SpcfAbstractPropertyExpression
	{
		public virtual string MatchValue
		{
			get
			{
				return mMatchValue;
			}
			set
			{
				// An empty string is stored as null, so an empty match value reads back as null.
				if (value != null && value.Length == 0)
				{
					mMatchValue = null;
				}
				else
				{
					mMatchValue = value;
				}
			}
		}

		public virtual SpcfMatchValueKind Kind
		{
			get
			{
				return mKind;
			}
			set
			{
				mKind = value;
			}
		}

		private string mMatchValue;
		private SpcfMatchValueKind mKind = SpcfMatchValueKind.LessThan;
	}

}
