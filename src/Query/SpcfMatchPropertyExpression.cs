/*
 * Relates a property expression to a second property identifier through a comparison kind.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfMatchPropertyExpression : SpcfAbstractPropertyExpression
	{
		public virtual SpcfMatchPropertyKind Kind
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

		public virtual SpcfAbstractPropertyId OtherProperty
		{
			get
			{
				return mOtherProperty;
			}
			set
			{
				mOtherProperty = value;
			}
		}

		/// <summary>
		/// The kind starts as LessThan when it is not set.
		/// </summary>
		private SpcfMatchPropertyKind mKind = SpcfMatchPropertyKind.LessThan;
		/// <summary>
		/// The other property is null until assigned, and nothing here requires it to be set.
		/// </summary>
		private SpcfAbstractPropertyId mOtherProperty;
	}

}
