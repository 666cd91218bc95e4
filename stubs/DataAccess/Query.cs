// Stand-in for the framework's criteria (not the real framework): property ids, expressions,
// orders, paths and criteria, each written out by ToString; two criteria are equal when of the
// same class with the same text.
using System;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query;

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Util
{
	public class SpcfBasicPropertyId
	{
		private readonly string mName;

		public SpcfBasicPropertyId(string name)
		{
			mName = name;
		}

		public string PropertyIdName
		{
			get
			{
				return mName;
			}
		}

		/// <summary>
		/// The name the entity type's closure knows the property by.
		/// </summary>
		public string InternalName
		{
			get
			{
				return mName;
			}
		}

		public override string ToString()
		{
			return GetType().Name + "(" + mName + ")";
		}
	}
}

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Entity
{
	public class SpcfExtensionPropertyId : SpcfBasicPropertyId
	{
		private readonly string mModelName;
		private readonly string mExtensionName;

		public SpcfExtensionPropertyId(string name, string modelName, string extensionName)
			: base(name)
		{
			mModelName = modelName;
			mExtensionName = extensionName;
		}

		public string ModelName
		{
			get
			{
				return mModelName;
			}
		}

		public string ExtensionName
		{
			get
			{
				return mExtensionName;
			}
		}

		public override string ToString()
		{
			return base.ToString() + "[" + mModelName + "/" + mExtensionName + "]";
		}
	}

	public class SpcfDynamicPropertyId : SpcfBasicPropertyId
	{
		public SpcfDynamicPropertyId(string name)
			: base(name)
		{
		}
	}

	public class SpcfCustomFieldId : SpcfBasicPropertyId
	{
		public SpcfCustomFieldId(string name)
			: base(name)
		{
		}
	}

	/// <summary>
	/// A criteria on a static type (from its CLR class) or on a dynamic type.
	/// </summary>
	public class SpcfEntityCriteria : SpcfCriteria
	{
		private readonly SpcfAbstractEntityType mEntityType;

		public SpcfEntityCriteria(Type entityClass)
		{
			mEntityType = SpcfAbstractEntityType.GetEntityType(entityClass);
		}

		public SpcfEntityCriteria(SpcfDynamicEntityType entityType)
		{
			mEntityType = entityType;
		}

		public SpcfAbstractEntityType EntityType
		{
			get
			{
				return mEntityType;
			}
		}

		public bool EagerLoadDynamicValues { get; set; }

		public override string ToString()
		{
			return mEntityType.TypeString + (EagerLoadDynamicValues ? " eager " : " ") + base.ToString();
		}
	}

	public class SpcfEntityPath : SpcfPath
	{
		public bool EagerLoadDynamicValues { get; set; }
	}
}

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query
{
	public enum SpcfExpressionType
	{
		And, Or, Not, IsNull, IsNotNull,
		PropertyEqual, PropertyNotEqual, PropertyLessThan, PropertyLessThanOrEqual, PropertyGreaterThan, PropertyGreaterThanOrEqual,
		Equal, NotEqual, LessThan, LessThanOrEqual, GreaterThan, GreaterThanOrEqual, Like, CaseInsensitiveLike, IdEqual,
		In, Between
	}

	public interface ISpcfExpression
	{
		SpcfExpressionType ExpressionType { get; }
	}

	/// <summary>
	/// The base of every expression, and the factories that build them.
	/// </summary>
	public abstract class SpcfExpression : ISpcfExpression
	{
		private readonly SpcfExpressionType mExpressionType;

		protected SpcfExpression(SpcfExpressionType expressionType)
		{
			mExpressionType = expressionType;
		}

		public SpcfExpressionType ExpressionType
		{
			get
			{
				return mExpressionType;
			}
		}

		public static SpcfLogicalExpression And(ISpcfExpression lhs, ISpcfExpression rhs)
		{
			return new SpcfLogicalExpression(SpcfExpressionType.And, lhs, rhs);
		}

		public static SpcfLogicalExpression Or(ISpcfExpression lhs, ISpcfExpression rhs)
		{
			return new SpcfLogicalExpression(SpcfExpressionType.Or, lhs, rhs);
		}

		public static SpcfNotExpression Not(ISpcfExpression rhs)
		{
			return new SpcfNotExpression(rhs);
		}

		public static SpcfPropertyExpression IsNull(SpcfBasicPropertyId propertyId)
		{
			return new SpcfPropertyExpression(SpcfExpressionType.IsNull, propertyId);
		}

		public static SpcfPropertyExpression IsNotNull(SpcfBasicPropertyId propertyId)
		{
			return new SpcfPropertyExpression(SpcfExpressionType.IsNotNull, propertyId);
		}

		public static SpcfMatchPropertyExpression PropertyEqual(SpcfBasicPropertyId propertyId, SpcfBasicPropertyId otherPropertyId)
		{
			return new SpcfMatchPropertyExpression(SpcfExpressionType.PropertyEqual, propertyId, otherPropertyId);
		}

		public static SpcfMatchPropertyExpression PropertyNotEqual(SpcfBasicPropertyId propertyId, SpcfBasicPropertyId otherPropertyId)
		{
			return new SpcfMatchPropertyExpression(SpcfExpressionType.PropertyNotEqual, propertyId, otherPropertyId);
		}

		public static SpcfMatchPropertyExpression PropertyLessThan(SpcfBasicPropertyId propertyId, SpcfBasicPropertyId otherPropertyId)
		{
			return new SpcfMatchPropertyExpression(SpcfExpressionType.PropertyLessThan, propertyId, otherPropertyId);
		}

		public static SpcfMatchPropertyExpression PropertyLessThanOrEqual(SpcfBasicPropertyId propertyId, SpcfBasicPropertyId otherPropertyId)
		{
			return new SpcfMatchPropertyExpression(SpcfExpressionType.PropertyLessThanOrEqual, propertyId, otherPropertyId);
		}

		public static SpcfMatchPropertyExpression PropertyGreaterThan(SpcfBasicPropertyId propertyId, SpcfBasicPropertyId otherPropertyId)
		{
			return new SpcfMatchPropertyExpression(SpcfExpressionType.PropertyGreaterThan, propertyId, otherPropertyId);
		}

		public static SpcfMatchPropertyExpression PropertyGreaterThanOrEqual(SpcfBasicPropertyId propertyId, SpcfBasicPropertyId otherPropertyId)
		{
			return new SpcfMatchPropertyExpression(SpcfExpressionType.PropertyGreaterThanOrEqual, propertyId, otherPropertyId);
		}

		public static SpcfMatchValueExpression Equal(SpcfBasicPropertyId propertyId, object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.Equal, propertyId, value);
		}

		public static SpcfMatchValueExpression NotEqual(SpcfBasicPropertyId propertyId, object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.NotEqual, propertyId, value);
		}

		public static SpcfMatchValueExpression LessThan(SpcfBasicPropertyId propertyId, object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.LessThan, propertyId, value);
		}

		public static SpcfMatchValueExpression LessThanOrEqual(SpcfBasicPropertyId propertyId, object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.LessThanOrEqual, propertyId, value);
		}

		public static SpcfMatchValueExpression GreaterThan(SpcfBasicPropertyId propertyId, object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.GreaterThan, propertyId, value);
		}

		public static SpcfMatchValueExpression GreaterThanOrEqual(SpcfBasicPropertyId propertyId, object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.GreaterThanOrEqual, propertyId, value);
		}

		public static SpcfMatchValueExpression Like(SpcfBasicPropertyId propertyId, object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.Like, propertyId, value);
		}

		public static SpcfMatchValueExpression CaseInsensitiveLike(SpcfBasicPropertyId propertyId, object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.CaseInsensitiveLike, propertyId, value);
		}

		/// <summary>
		/// A match of the entity's own id, the property Id.
		/// </summary>
		public static SpcfMatchValueExpression IdEqual(object value)
		{
			return new SpcfMatchValueExpression(SpcfExpressionType.IdEqual, new SpcfBasicPropertyId("Id"), value);
		}

		public static SpcfInExpression In(SpcfBasicPropertyId propertyId, object[] values)
		{
			return new SpcfInExpression(propertyId, values);
		}

		public static SpcfBetweenExpression Between(SpcfBasicPropertyId propertyId, object lowValue, object highValue)
		{
			return new SpcfBetweenExpression(propertyId, lowValue, highValue);
		}
	}

	public class SpcfLogicalExpression : SpcfExpression
	{
		private readonly ISpcfExpression mLhs;
		private readonly ISpcfExpression mRhs;

		internal SpcfLogicalExpression(SpcfExpressionType expressionType, ISpcfExpression lhs, ISpcfExpression rhs)
			: base(expressionType)
		{
			mLhs = lhs;
			mRhs = rhs;
		}

		public ISpcfExpression Lhs
		{
			get
			{
				return mLhs;
			}
		}

		public ISpcfExpression Rhs
		{
			get
			{
				return mRhs;
			}
		}

		public override string ToString()
		{
			return "(" + mLhs + " " + ExpressionType + " " + mRhs + ")";
		}
	}

	public class SpcfNotExpression : SpcfExpression
	{
		private readonly ISpcfExpression mRhs;

		internal SpcfNotExpression(ISpcfExpression rhs)
			: base(SpcfExpressionType.Not)
		{
			mRhs = rhs;
		}

		public ISpcfExpression Rhs
		{
			get
			{
				return mRhs;
			}
		}

		public override string ToString()
		{
			return "Not(" + mRhs + ")";
		}
	}

	public class SpcfPropertyExpression : SpcfExpression
	{
		private readonly SpcfBasicPropertyId mPropertyId;

		internal SpcfPropertyExpression(SpcfExpressionType expressionType, SpcfBasicPropertyId propertyId)
			: base(expressionType)
		{
			mPropertyId = propertyId;
		}

		public SpcfBasicPropertyId PropertyId
		{
			get
			{
				return mPropertyId;
			}
		}

		/// <summary>
		/// What the expression compares the property with; empty for IsNull and IsNotNull.
		/// </summary>
		protected virtual string Operands
		{
			get
			{
				return "";
			}
		}

		public override string ToString()
		{
			return ExpressionType + "(" + mPropertyId + Operands + ")";
		}
	}

	public class SpcfMatchPropertyExpression : SpcfPropertyExpression
	{
		private readonly SpcfBasicPropertyId mOtherPropertyId;

		internal SpcfMatchPropertyExpression(SpcfExpressionType expressionType, SpcfBasicPropertyId propertyId, SpcfBasicPropertyId otherPropertyId)
			: base(expressionType, propertyId)
		{
			mOtherPropertyId = otherPropertyId;
		}

		public SpcfBasicPropertyId OtherPropertyId
		{
			get
			{
				return mOtherPropertyId;
			}
		}

		protected override string Operands
		{
			get
			{
				return ", " + mOtherPropertyId;
			}
		}
	}

	public class SpcfMatchValueExpression : SpcfPropertyExpression
	{
		private readonly object mPropertyValue;

		internal SpcfMatchValueExpression(SpcfExpressionType expressionType, SpcfBasicPropertyId propertyId, object propertyValue)
			: base(expressionType, propertyId)
		{
			mPropertyValue = propertyValue;
		}

		public object PropertyValue
		{
			get
			{
				return mPropertyValue;
			}
		}

		protected override string Operands
		{
			get
			{
				return ", " + mPropertyValue;
			}
		}
	}

	public class SpcfInExpression : SpcfPropertyExpression
	{
		private readonly object[] mValues;

		internal SpcfInExpression(SpcfBasicPropertyId propertyId, object[] values)
			: base(SpcfExpressionType.In, propertyId)
		{
			mValues = values;
		}

		public object[] Values
		{
			get
			{
				return mValues;
			}
		}

		protected override string Operands
		{
			get
			{
				return ", [" + string.Join(", ", mValues) + "]";
			}
		}
	}

	public class SpcfBetweenExpression : SpcfPropertyExpression
	{
		private readonly object mLowValue;
		private readonly object mHighValue;

		internal SpcfBetweenExpression(SpcfBasicPropertyId propertyId, object lowValue, object highValue)
			: base(SpcfExpressionType.Between, propertyId)
		{
			mLowValue = lowValue;
			mHighValue = highValue;
		}

		public object LowValue
		{
			get
			{
				return mLowValue;
			}
		}

		public object HighValue
		{
			get
			{
				return mHighValue;
			}
		}

		protected override string Operands
		{
			get
			{
				return ", " + mLowValue + ", " + mHighValue;
			}
		}
	}

	public class SpcfCriteriaOrder
	{
		private readonly SpcfBasicPropertyId mPropertyId;
		private readonly bool mAscending;

		public SpcfCriteriaOrder(SpcfBasicPropertyId propertyId, bool ascending)
		{
			mPropertyId = propertyId;
			mAscending = ascending;
		}

		public SpcfBasicPropertyId PropertyId
		{
			get
			{
				return mPropertyId;
			}
		}

		public bool IsAscending()
		{
			return mAscending;
		}

		public override string ToString()
		{
			return mPropertyId + (mAscending ? " ascending" : " descending");
		}
	}

	/// <summary>
	/// Segments in navigation order.
	/// </summary>
	public class SpcfPath
	{
		private readonly SpcfList<SpcfBasicPropertyId> mSegments = SpcfArrayList<object>.CreateInstance<SpcfBasicPropertyId>(0);

		public SpcfList<SpcfBasicPropertyId> Segments
		{
			get
			{
				return mSegments;
			}
		}

		public void AddSegment(SpcfBasicPropertyId segment)
		{
			mSegments.Add(segment);
		}

		public override string ToString()
		{
			return mSegments.ToString();
		}
	}

	public class SpcfCriteria
	{
		private readonly SpcfList<SpcfCriteriaOrder> mOrders = SpcfArrayList<object>.CreateInstance<SpcfCriteriaOrder>(0);
		private readonly SpcfList<SpcfPath> mPaths = SpcfArrayList<object>.CreateInstance<SpcfPath>(0);
		private readonly SpcfList<ISpcfExpression> mExpressions = SpcfArrayList<object>.CreateInstance<ISpcfExpression>(0);

		/// <summary>
		/// Minus one leaves paging unset.
		/// </summary>
		public int FirstResult { get; set; } = -1;

		public int MaxResults { get; set; } = -1;

		public SpcfList<SpcfCriteriaOrder> Orders
		{
			get
			{
				return mOrders;
			}
		}

		public SpcfList<SpcfPath> Paths
		{
			get
			{
				return mPaths;
			}
		}

		public SpcfList<ISpcfExpression> Expressions
		{
			get
			{
				return mExpressions;
			}
		}

		public void AddOrder(SpcfCriteriaOrder order)
		{
			mOrders.Add(order);
		}

		public void AddPath(SpcfPath path)
		{
			mPaths.Add(path);
		}

		public void AddExpression(ISpcfExpression expression)
		{
			mExpressions.Add(expression);
		}

		public override string ToString()
		{
			return "from " + FirstResult + " max " + MaxResults + " order " + mOrders + " paths " + mPaths + " where " + mExpressions;
		}

		public override bool Equals(object obj)
		{
			return obj != null && obj.GetType() == GetType() && obj.ToString() == ToString();
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
	}
}
