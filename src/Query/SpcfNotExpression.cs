/*
 * Wraps a single other expression, held in Rhs, inside an expression; Rhs is null until assigned.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfNotExpression : SpcfAbstractExpression
	{
		public virtual SpcfAbstractExpression Rhs
		{
			get
			{
				return mRhs;
			}
			set
			{
				mRhs = value;
			}
		}

		private SpcfAbstractExpression mRhs;
	}

}
