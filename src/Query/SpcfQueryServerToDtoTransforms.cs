/*
 * Converts a server-side query criteria into its client DTO form. CopyToCriteriaDto copies the
 * paging values and then walks orders, paths and expressions in that order. Each expression passes
 * through CopyToAbstractExpressionDto, which splits it into logical, not and property kinds and
 * recurses into nested operands. Every property id passes through CopyToAbstractPropertyIdDto, and
 * compared values become strings through Coerce. Any subclass or expression type that is not
 * recognised raises SpcfIllegalArgumentException, and no state is shared between calls.
 */
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{

using System;
using System.Globalization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using ServerEntity = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using ServerQuery = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query;




public sealed class SpcfQueryServerToDtoTransforms
{

    //*******
    // CopyTo methods to transform the SPC Criteria to the Dtos
    // They are necessary since Dto uses get/set versus regular methods in the server side.
    //*******
    private static SpcfExtensionPropertyId CopyToExtensionPropertyIdDto(ServerEntity.SpcfExtensionPropertyId propertyId)
    {
        // The server's PropertyIdName becomes the DTO Name, and the model and extension names are
        // copied so the extension property can still be identified on the client.
        var result = new SpcfExtensionPropertyId();
        result.Name = propertyId.PropertyIdName;
        result.ModelName = propertyId.ModelName;
        result.ExtensionName = propertyId.ExtensionName;
        return result;
    }

    private static SpcfDynamicPropertyId CopyToDynamicPropertyIdDto(ServerEntity.SpcfDynamicPropertyId propertyId)
    {
        var result = new SpcfDynamicPropertyId();
        result.Name = propertyId.PropertyIdName;
        return result;
    }

    private static SpcfCustomFieldId CopyToCustomFieldIdDto(ServerEntity.SpcfCustomFieldId propertyId)
    {
        var result = new SpcfCustomFieldId();
        result.Name = propertyId.PropertyIdName;
        return result;
    }

    private static SpcfAbstractPropertyId CopyToAbstractPropertyIdDto(SpcfBasicPropertyId propertyId)
    {
        SpcfParamValidator.CheckIsNotNull(propertyId, "propertyId");
        // An exact type comparison is used because subclass instances would also pass an is test
        // against the base type. Only a plain basic id becomes a standard DTO id, and subclasses
        // fall through to the specific branches below.
        if (propertyId.GetType() == typeof(SpcfBasicPropertyId))
        {
            var result = new SpcfStandardPropertyId();
            result.Name = propertyId.PropertyIdName;
            return result;
        }
        else if (propertyId is ServerEntity.SpcfExtensionPropertyId)
        {
            return CopyToExtensionPropertyIdDto((ServerEntity.SpcfExtensionPropertyId)propertyId);
        }
        else if (propertyId is ServerEntity.SpcfDynamicPropertyId)
        {
            return CopyToDynamicPropertyIdDto((ServerEntity.SpcfDynamicPropertyId)propertyId);
        }
        else if (propertyId is ServerEntity.SpcfCustomFieldId)
        {
            return CopyToCustomFieldIdDto((ServerEntity.SpcfCustomFieldId)propertyId);
        }
        else
        {
            // This branch is reached by any subclass other than extension, dynamic or custom field
            // ids, so a new server id type needs its own branch above.
            throw new SpcfIllegalArgumentException("Cannot copy unrecognized subclass of Basic Property ID to DTO",
                0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
        }
    }

    private static SpcfCriteriaOrder CopyToCriteriaOrderDto(ServerQuery.SpcfCriteriaOrder criteriaOrder)
    {
        SpcfParamValidator.CheckIsNotNull(criteriaOrder, "criteriaOrder");

        var result = new SpcfCriteriaOrder();
        // The server exposes the direction through a method call, while the DTO stores it as a
        // settable property.
        result.Property = CopyToAbstractPropertyIdDto(criteriaOrder.PropertyId);
        result.IsAscending = criteriaOrder.IsAscending();
        return result;
    }

    private static SpcfPath CopyToPathDto(ServerQuery.SpcfPath path)
    {
        SpcfParamValidator.CheckIsNotNull(path, "path");
        var segments = path.Segments;
        // A null segment list is rejected, while an empty one yields a DTO path with no segments.
        // Segments are added in the server's iteration order, and each one goes through the
        // property id dispatcher.
        SpcfParamValidator.CheckIsNotNull(segments, "segments");

        var result = new SpcfPath();
        var iterator = segments.Iterator;
        while (iterator.HasNext())
        {
            result.AddSegment(CopyToAbstractPropertyIdDto(iterator.Next()));
        }
        return result;
    }

    private static SpcfAndExpression CopyToAndExpressionDto(SpcfLogicalExpression expression)
    {
        var result = new SpcfAndExpression();
        // Both operands go back through the general dispatcher, so nested trees are copied
        // depth-first, and a null operand fails that dispatcher's null check.
        result.Lhs = CopyToAbstractExpressionDto(expression.Lhs);
        result.Rhs = CopyToAbstractExpressionDto(expression.Rhs);
        return result;
    }

    private static SpcfOrExpression CopyToOrExpressionDto(SpcfLogicalExpression expression)
    {
        var result = new SpcfOrExpression();
        result.Lhs = CopyToAbstractExpressionDto(expression.Lhs);
        result.Rhs = CopyToAbstractExpressionDto(expression.Rhs);
        return result;
    }

    private static SpcfAbstractLogicalExpression CopyToAbstractLogicalExpressionDto(SpcfLogicalExpression expression)
    {
        // And and Or share one server class and are told apart only by ExpressionType, so any
        // other type on a logical expression throws.
        if (expression.ExpressionType == SpcfExpressionType.And)
        {
            return CopyToAndExpressionDto(expression);
        }
        else if (expression.ExpressionType == SpcfExpressionType.Or)
        {
            return CopyToOrExpressionDto(expression);
        }

        throw new SpcfIllegalArgumentException("Cannot copy unrecognized subclass of Logical Expression to DTO",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
    }

    private static SpcfNotExpression CopyToNotExpressionDto(ServerQuery.SpcfNotExpression expression)
    {
        var result = new SpcfNotExpression();
        // Not has only a right-hand operand, which is copied recursively like any other
        // expression.
        result.Rhs = CopyToAbstractExpressionDto(expression.Rhs);
        return result;
    }

    private static SpcfIsNullExpression CopyToIsNullExpressionDto(SpcfPropertyExpression expression)
    {
        var result = new SpcfIsNullExpression();
        result.Property = CopyToAbstractPropertyIdDto(expression.PropertyId);
        return result;
    }

    private static SpcfIsNotNullExpression CopyToIsNotNullExpressionDto(SpcfPropertyExpression expression)
    {
        var result = new SpcfIsNotNullExpression();
        result.Property = CopyToAbstractPropertyIdDto(expression.PropertyId);
        return result;
    }

    /// <summary>
    /// Only the Property-prefixed types are accepted, for example PropertyEqual maps to Equal. The
    /// value-match types such as Equal have no mapping here and throw.
    /// </summary>
    private static SpcfMatchPropertyKind GetMatchPropertyKind(SpcfExpressionType expressionType)
    {
        if (expressionType == SpcfExpressionType.PropertyLessThan)
        {
            return SpcfMatchPropertyKind.LessThan;
        }
        else if (expressionType == SpcfExpressionType.PropertyLessThanOrEqual)
        {
            return SpcfMatchPropertyKind.LessThanOrEqual;
        }
        else if (expressionType == SpcfExpressionType.PropertyEqual)
        {
            return SpcfMatchPropertyKind.Equal;
        }
        else if (expressionType == SpcfExpressionType.PropertyNotEqual)
        {
            return SpcfMatchPropertyKind.NotEqual;
        }
        else if (expressionType == SpcfExpressionType.PropertyGreaterThanOrEqual)
        {
            return SpcfMatchPropertyKind.GreaterThanOrEqual;
        }
        else if (expressionType == SpcfExpressionType.PropertyGreaterThan)
        {
            return SpcfMatchPropertyKind.GreaterThan;
        }

        throw new SpcfIllegalArgumentException("Invalid Match Property Kind",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
    }

    private static SpcfMatchPropertyExpression CopyToMatchPropertyExpressionDto(ServerQuery.SpcfMatchPropertyExpression expression)
    {
        var result = new SpcfMatchPropertyExpression();
        result.Property = CopyToAbstractPropertyIdDto(expression.PropertyId);
        // Both sides are property ids, so nothing is coerced to text, and the comparison kind
        // comes only from ExpressionType.
        result.OtherProperty = CopyToAbstractPropertyIdDto(expression.OtherPropertyId);
        result.Kind = GetMatchPropertyKind(expression.ExpressionType);
        return result;
    }

    /// <summary>
    /// IdEqual, Like and CaseInsensitiveLike exist only for value matches. Property-prefixed types
    /// are not mapped here and throw.
    /// </summary>
    private static SpcfMatchValueKind GetMatchValueKind(SpcfExpressionType expressionType)
    {
        if (expressionType == SpcfExpressionType.LessThan)
        {
            return SpcfMatchValueKind.LessThan;
        }
        else if (expressionType == SpcfExpressionType.LessThanOrEqual)
        {
            return SpcfMatchValueKind.LessThanOrEqual;
        }
        else if (expressionType == SpcfExpressionType.Equal)
        {
            return SpcfMatchValueKind.Equal;
        }
        else if (expressionType == SpcfExpressionType.IdEqual)
        {
            return SpcfMatchValueKind.IdEqual;
        }
        else if (expressionType == SpcfExpressionType.NotEqual)
        {
            return SpcfMatchValueKind.NotEqual;
        }
        else if (expressionType == SpcfExpressionType.GreaterThanOrEqual)
        {
            return SpcfMatchValueKind.GreaterThanOrEqual;
        }
        else if (expressionType == SpcfExpressionType.GreaterThan)
        {
            return SpcfMatchValueKind.GreaterThan;
        }
        else if (expressionType == SpcfExpressionType.Like)
        {
            return SpcfMatchValueKind.Like;
        }
        else if (expressionType == SpcfExpressionType.CaseInsensitiveLike)
        {
            return SpcfMatchValueKind.CaseInsensitiveLike;
        }

        throw new SpcfIllegalArgumentException("Invalid Match Value Kind",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
    }

    /// <summary>
    /// Calendar values are sent as ISO 8601 text; everything else uses ToString, numbers in the
    /// invariant culture, so a null value throws here.
    /// </summary>
    private static string Coerce(Object obj)
    {
        // Calendars are tested first, so they always use ISO 8601 text rather than falling into
        // the general formatting branch.
        if (obj is SpcfCalendar)
        {
            return ((SpcfCalendar)obj).ToISO8601();
        }
        // Formatting with the invariant culture makes a double 1234.5 become "1234.5" even under a
        // culture that writes "1234,5". Types that are not IFormattable use their own ToString.
        return obj is IFormattable ? ((IFormattable)obj).ToString(null, CultureInfo.InvariantCulture) : obj.ToString();
    }

    private static SpcfMatchValueExpression CopyToMatchValueExpressionDto(ServerQuery.SpcfMatchValueExpression expression)
    {
        var result = new SpcfMatchValueExpression();
        result.Property = CopyToAbstractPropertyIdDto(expression.PropertyId);
        result.MatchValue = Coerce(expression.PropertyValue);
        // The kind is derived from ExpressionType, so a value-match expression carrying a
        // Property-prefixed type throws in GetMatchValueKind.
        result.Kind = GetMatchValueKind(expression.ExpressionType);
        return result;
    }

    private static SpcfInExpression CopyToInExpressionDto(ServerQuery.SpcfInExpression expression)
    {
        var values = expression.Values;
        // All values are coerced into a temporary array before the DTO is built, so a null element
        // fails before any In value is added. An empty array gives an In DTO with no values, and
        // the original order is kept.
        SpcfParamValidator.CheckIsNotNull(values, "In Values");
        String[] valueString = new String[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            var objValue = values[i];
            SpcfParamValidator.CheckIsNotNull(objValue, "Value");
            valueString[i] = Coerce(objValue);
        }
        var result = new SpcfInExpression();
        result.Property = CopyToAbstractPropertyIdDto(expression.PropertyId);
        foreach (String v in valueString)
        {
            result.AddInValue(v);
        }
        return result;
    }

    private static SpcfBetweenExpression CopyToBetweenExpressionDto(ServerQuery.SpcfBetweenExpression expression)
    {
        var result = new SpcfBetweenExpression();
        result.Property = CopyToAbstractPropertyIdDto(expression.PropertyId);
        // Each bound is coerced separately with the same rules, so calendar bounds become ISO 8601
        // text and numbers use invariant-culture text.
        result.LowValue = Coerce(expression.LowValue);
        result.HighValue = Coerce(expression.HighValue);
        return result;
    }

    private static SpcfAbstractPropertyExpression CopyToAbstractPropertyExpressionDto(SpcfPropertyExpression expression)
    {
        // IsNull and IsNotNull are chosen by ExpressionType before any subclass test, so those
        // types take this path whatever subclass carries them. Only the property id is copied for
        // them.
        if (expression.ExpressionType == SpcfExpressionType.IsNull)
        {
            return CopyToIsNullExpressionDto(expression);
        }
        else if (expression.ExpressionType == SpcfExpressionType.IsNotNull)
        {
            return CopyToIsNotNullExpressionDto(expression);
        }
        else if (expression is ServerQuery.SpcfMatchPropertyExpression)
        {
            return CopyToMatchPropertyExpressionDto((ServerQuery.SpcfMatchPropertyExpression)expression);
        }
        else if (expression is ServerQuery.SpcfMatchValueExpression)
        {
            return CopyToMatchValueExpressionDto((ServerQuery.SpcfMatchValueExpression)expression);
        }
        else if (expression is ServerQuery.SpcfInExpression)
        {
            return CopyToInExpressionDto((ServerQuery.SpcfInExpression)expression);
        }
        else if (expression is ServerQuery.SpcfBetweenExpression)
        {
            return CopyToBetweenExpressionDto((ServerQuery.SpcfBetweenExpression)expression);
        }

        throw new SpcfIllegalArgumentException("Cannot copy unrecognized subclass of Property Expression to DTO",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
    }

    public static SpcfAbstractExpression CopyToAbstractExpressionDto(ISpcfExpression expression)
    {
        SpcfParamValidator.CheckIsNotNull(expression, "expression");

        // Logical expressions are tried first, then Not, then property expressions, and any other
        // ISpcfExpression implementation throws.
        if (expression is SpcfLogicalExpression)
        {
            return CopyToAbstractLogicalExpressionDto((SpcfLogicalExpression)expression);
        }
        else if (expression is ServerQuery.SpcfNotExpression)
        {
            return CopyToNotExpressionDto((ServerQuery.SpcfNotExpression)expression);
        }
        else if (expression is SpcfPropertyExpression)
        {
            return CopyToAbstractPropertyExpressionDto((SpcfPropertyExpression)expression);
        }

        throw new SpcfIllegalArgumentException("Cannot copy unrecognized subclass of Expression to DTO",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
    }

    internal static SpcfCriteria CopyToCriteriaDto(ServerQuery.SpcfCriteria criteria)
    {
        SpcfParamValidator.CheckIsNotNull(criteria, "criteria");

        var result = new SpcfCriteria();

        // Paging values are copied as they are, with no range check.
        result.FirstResult = criteria.FirstResult;
        result.MaxResults = criteria.MaxResults;

        // Orders, paths and expressions are each required to be non-null but may be empty. Their
        // items are added in iterator order, and each item is converted by its own dispatcher.
        var orders = criteria.Orders;
        SpcfParamValidator.CheckIsNotNull(orders, "orders");
        var orderIterator = orders.Iterator;
        while (orderIterator.HasNext())
        {
            result.AddOrder(CopyToCriteriaOrderDto(orderIterator.Next()));
        }

        var paths = criteria.Paths;
        SpcfParamValidator.CheckIsNotNull(paths, "paths");
        var pathIterator = paths.Iterator;
        while (pathIterator.HasNext())
        {
            result.AddPath(CopyToPathDto(pathIterator.Next()));
        }

        var expressions = criteria.Expressions;
        SpcfParamValidator.CheckIsNotNull(expressions, "expressions");
        var expressionIterator = expressions.Iterator;
        while (expressionIterator.HasNext())
        {
            result.AddExpression(CopyToAbstractExpressionDto(expressionIterator.Next()));
        }

        return result;
    }

    /// <summary>
    /// The private constructor prevents instances, since every member is static.
    /// </summary>
    private SpcfQueryServerToDtoTransforms()
    {
    }
}

}
