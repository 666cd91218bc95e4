/*
 * Holds a low and a high bound as strings for a property expression. Each bound is set on its own,
 * and nothing checks how the two relate.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfBetweenExpression : SpcfAbstractPropertyExpression
	{
		public virtual string LowValue
		{
			get
			{
				return mLowValue;
			}
			set
			{
				// An empty string becomes null, so an empty bound and a bound never set read back
				// the same.
				if (value != null && value.Length == 0)
				{
					mLowValue = null;
				}
				else
				{
					mLowValue = value;
				}
			}
		}

		public virtual string HighValue
		{
			get
			{
				return mHighValue;
			}
			set
			{
				if (value != null && value.Length == 0)
				{
					mHighValue = null;
				}
				else
				{
					mHighValue = value;
				}
			}
		}

		private string mLowValue;
		private string mHighValue;
	}

}
