namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	/// <summary>
	/// Taken from SPC6 desktop. This class can be used directly to query 
	/// for control lists, users, etc. in  all queries, these objects will be used in where clauses.
	/// You can use these objects to create an expression tree to query
	/// for the Metadata model
	/// </summary>
	public class SpcfAbstractExpression
	{
	}

	/// <summary>
	/// Taken from SPC6 desktop. Can be used to query for the Metadata model
	/// The logical expression is the base type for all other logical operations
	/// </summary>
	public class SpcfAbstractLogicalExpression : SpcfAbstractExpression
	{
		/// <summary>
		/// Both sides start null and can be set separately, so either may still be null when read.
		/// </summary>
		private SpcfAbstractExpression mRhs;

		private SpcfAbstractExpression mLhs;

		/// <summary>
		/// Get the right hand side of the expression </summary>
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

		/// <summary>
		/// Get the left hand side of the expression </summary>
		public virtual SpcfAbstractExpression Lhs
		{
			get
			{
				return mLhs;
			}
			set
			{
				mLhs = value;
			}
		}
	}



	/// <summary>
	/// Taken from SPC6 desktop. Can be used to query for the Metadata model
	/// The property expression is the base type for all other property related qeuries
	/// </summary>
	public class SpcfAbstractPropertyExpression : SpcfAbstractExpression
	{
		/// <summary>
		/// Starts null until set; the getter does no check.
		/// </summary>
		private SpcfAbstractPropertyId mProperty;

		/// <summary>
		/// returns the property held in the expression </summary>
		public virtual SpcfAbstractPropertyId Property
		{
			get
			{
				return this.mProperty;
			}
			set
			{
				this.mProperty = value;
			}
		}
	}
}
