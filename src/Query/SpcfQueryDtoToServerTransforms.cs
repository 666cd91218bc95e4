using System;
using System.Globalization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Primary;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
using EntityTypes = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityNamesAndTypes;
using EntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityType;
using Entity = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntity;
using EntityCriteria = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityCriteria;
using DynamicEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicEntityType;
using AbstractEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfAbstractEntityType;
using AbstractPropertyDefinition = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfAbstractPropertyDefinition;
using EntityPath = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityPath;
using ServerPath = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfPath;
using ExtensionPropertyId = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfExtensionPropertyId;
using DynamicPropertyId = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicPropertyId;
using CustomFieldId = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfCustomFieldId;
using BasicPropertyId = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.SpcfBasicPropertyId;
using CriteriaOrder = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfCriteriaOrder;
using Expression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfExpression;
using ServerExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfExpression;
using LogicalExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfLogicalExpression;
using NotExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfNotExpression;
using PropertyExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfPropertyExpression;
using MatchPropertyExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfMatchPropertyExpression;
using MatchValueExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfMatchValueExpression;
using InExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfInExpression;
using BetweenExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfBetweenExpression;
using UndefinedTypeException = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception.SpcfUndefinedTypeException;
using UndefinedPropertyException = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception.SpcfUndefinedPropertyException;
using TypeMismatchException = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception.SpcfTypeMismatchException;
using CircularDependencyException = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception.SpcfCircularDependencyException;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
    /**
     * A "free function" object that transforms a query DTO into a server query or one of its constituent parts.
     */
    public sealed class SpcfQueryDtoToServerTransforms
    {
        // -------------------------------------------------------------------------
        // Copy To Server
        // -------------------------------------------------------------------------

        private static ExtensionPropertyId CopyToServerExtensionPropertyId(SpcfExtensionPropertyId propertyIdDto)
        {
            return new ExtensionPropertyId(propertyIdDto.Name, propertyIdDto.ModelName, propertyIdDto.ExtensionName);
        }

        /**
         * Copies a Dynamic Property Id DTO to a server Dynamic Property Id.
         *
         * @param propertyIdDto
         *            the Dynamic Property Id DTO
         *
         * @return the server Dynamic Property Id
         */
        private static DynamicPropertyId CopyToServerDynamicPropertyId(SpcfDynamicPropertyId propertyIdDto)
        {
            return new DynamicPropertyId(propertyIdDto.Name);
        }

        /**
         * Copies a Custom Field Id DTO to a server Custom Field Id.
         *
         * @param propertyIdDto
         *            the Custom Field DTO
         *
         * @return the server Custom Field Id
         */
        private static CustomFieldId CopyToServerCustomFieldId(SpcfCustomFieldId propertyIdDto)
        {
            return new CustomFieldId(propertyIdDto.Name);
        }

        /**
         * Copies an Abstract Property Id DTO to a server Basic Property Id.
         *
         * @param propertyIdDto
         *            the Abstract Property Id DTO
         *
         * @return the server Basic Property Id
         *
         * @throws IllegalArgumentException
         *             if the expression cannot be copied for any reason
         */
        private static BasicPropertyId CopyToServerBasicPropertyId(SpcfAbstractPropertyId propertyIdDto)
        {
            SpcfParamValidator.CheckIsNotNull(propertyIdDto, "propertyIdDto");

            // Type tests run in order. The first matching DTO subclass decides the server id kind,
            // so a subtype that matches an earlier test never reaches a later branch.
            if(propertyIdDto is SpcfStandardPropertyId)
            {
                // Standard properties carry only a name, so they map to a plain basic id.
                return new BasicPropertyId(propertyIdDto.Name);
            }
            else if(propertyIdDto is SpcfExtensionPropertyId)
            {
                return CopyToServerExtensionPropertyId((SpcfExtensionPropertyId) propertyIdDto);
            }
            else if(propertyIdDto is SpcfDynamicPropertyId)
            {
                return CopyToServerDynamicPropertyId((SpcfDynamicPropertyId) propertyIdDto);
            }
            else if(propertyIdDto is SpcfCustomFieldId)
            {
                return CopyToServerCustomFieldId((SpcfCustomFieldId) propertyIdDto);
            }
            else
            {
                // Adding a new property id DTO subclass requires a branch here. Otherwise the
                // query is rejected at copy time.
                throw new SpcfIllegalArgumentException("Cannot copy unrecognized subclass of Abstract Property ID", 0, 0,
                                         SpcfArchitectureModuleEnum.DataAccess.Id);
            }
        }


        /**
         * Copies a Criteria Order DTO to a server Criteria Order.
         *
         * @param criteriaOrderDto
         *            the Criteria Order DTO
         *
         * @return the server Criteria Order
         *
         * @throws IllegalArgumentException
         *             if property ID validation fails
         */
        private static CriteriaOrder CopyToServerCriteriaOrder(SpcfCriteriaOrder criteriaOrderDto)
        {
            SpcfParamValidator.CheckIsNotNull(criteriaOrderDto, "criteriaOrderDto");

            return new CriteriaOrder(CopyToServerBasicPropertyId(criteriaOrderDto.Property), criteriaOrderDto.IsAscending);
        }

        /**
         * Copies a Path DTO to a server Path. A path is a property ID of the criteria type followed by a nested sequence of object IDs
         * into the object graph represented by the criteria type. For both soft references and list members, path components are names
         * of property IDs of dynamic entities. For embedded entities, path components are types.
         *
         * @param pathDto
         *            the Path DTO
         *
         * @return the server Path
         *
         * @throws IllegalArgumentException
         *             if path or segment validation fails
         */
        private static ServerPath CopyToServerPath(SpcfPath pathDto)
        {
            SpcfParamValidator.CheckIsNotNull(pathDto, "pathDto");

            ISpcfDataList<SpcfAbstractPropertyId> segments = pathDto.SegmentCollection;
            SpcfParamValidator.CheckIsNotNull(segments, "segments");

            EntityPath path = new EntityPath();
            // Paths always eager-load dynamic values, the same as the criteria created in
            // CreateCriteria.
            path.EagerLoadDynamicValues = true;
            ISpcfIterator<SpcfAbstractPropertyId> segmentsIterator = segments.Iterator;
            while(segmentsIterator.HasNext())
            {
                // The segments keep their DTO order, which is the order of navigation from the
                // criteria type into the object graph. Each segment is validated as it is copied,
                // so one bad segment fails the whole path.
                path.AddSegment(CopyToServerBasicPropertyId(segmentsIterator.Next()));
            }

            return path;
        }

        /**
         * Copies path DTOs to a server path collection.
         *
         * @param pathDtos
         *            the collection of Path DTOs
         *
         * @return the server path collection
         *
         * @throws IllegalArgumentException
         *             if element validation fails
         */
        internal static SpcfList<ServerPath> CopyToServerPaths(ISpcfDataList<SpcfPath> pathDtos)
        {
            SpcfParamValidator.CheckIsNotNull(pathDtos, "pathDtos");

            // The list is presized to the DTO count. Paths keep their input order, and duplicates
            // are not removed.
            SpcfList<ServerPath> paths = SpcfArrayList<object>.CreateInstance<ServerPath>(pathDtos.Size);

            ISpcfIterator<SpcfPath> pathsIterator = pathDtos.Iterator;
            while(pathsIterator.HasNext())
            {
                paths.Add(CopyToServerPath(pathsIterator.Next()));
            }

            return paths;
        }


        /**
         * Copies an And Expression DTO to a server And Expression.
         *
         * @param criteria
         *            the entity criteria, used for coercion if there are any property expressions that are "leaf nodes" of this
         *            logical expression tree. If there are no property expression leaf nodes underneath this subtree, then it's OK to
         *            pass null here.
         * @param expressionDto
         *            the And Expression DTO
         * @param cycleDetector
         *            a temporary object for holding all the visited nodes so far in the logical expression tree
         *
         * @return the server And Expression
         *
         * @throws CircularDependencyException
         *             if a cycle is detected in the logical expression
         * @throws IllegalArgumentException
         *             if expression validation fails
         */
        private static LogicalExpression CopyToServerAndExpression(EntityCriteria criteria, SpcfAndExpression expressionDto,
                                                SpcfHashMap<SpcfAbstractExpression, Object> cycleDetector)
        {
            // The left side is fully copied, and its nodes registered, before the right side. A
            // right side that reuses any left-side logical node is therefore rejected as a cycle.
            return Expression.And(CopyToServerExpression(criteria, expressionDto.Lhs, cycleDetector), CopyToServerExpression(criteria, expressionDto.Rhs,
                                                                                                              cycleDetector));
        }


        /**
         * Copies an Or Expression DTO to a server Or Expression.
         *
         * @param criteria
         *            the entity criteria, used for coercion if there are any property expressions that are "leaf nodes" of this
         *            logical expression tree. If there are no property expression leaf nodes underneath this subtree, then it's OK to
         *            pass null here.
         * @param expressionDto
         *            the Or Expression DTO
         * @param cycleDetector
         *            a temporary object for holding all the visited nodes so far in the logical expression tree
         *
         * @return the server Or Expression
         *
         * @throws CircularDependencyException
         *             if a cycle is detected in the logical expression
         * @throws IllegalArgumentException
         *             if expression validation fails
         */
        private static LogicalExpression CopyToServerOrExpression(EntityCriteria criteria, SpcfOrExpression expressionDto,
                                               SpcfHashMap<SpcfAbstractExpression, Object> cycleDetector)
        {
            return Expression.Or(CopyToServerExpression(criteria, expressionDto.Lhs, cycleDetector), CopyToServerExpression(criteria, expressionDto.Rhs,
                                                                                                               cycleDetector));
        }

        /**
         * Copies an Abstract Logical Expression DTO to a server Logical Expression.
         *
         * @param criteria
         *            the entity criteria, used for coercion if there are any property expressions that are "leaf nodes" of this
         *            logical expression tree. If there are no property expression leaf nodes underneath this subtree, then it's OK to
         *            pass null here.
         * @param expressionDto
         *            the Abstract Logical Expression DTO
         * @param cycleDetector
         *            a temporary object for holding all the visited nodes so far in the logical expression tree
         *
         * @return the server Logical Expression
         *
         * @throws CircularDependencyException
         *             if a cycle is detected in the logical expression
         * @throws IllegalArgumentException
         *             if the expression cannot be copied for any reason
         */
        private static LogicalExpression CopyToServerLogicalExpression(EntityCriteria criteria,
                                                    SpcfAbstractLogicalExpression expressionDto,
                                                    SpcfHashMap<SpcfAbstractExpression, Object> cycleDetector)
        {
            // Only And and Or are recognized. Other logical DTO subclasses are rejected rather
            // than ignored.
            if(expressionDto is SpcfAndExpression)
            {
                return CopyToServerAndExpression(criteria, (SpcfAndExpression) expressionDto, cycleDetector);
            }
            else if(expressionDto is SpcfOrExpression)
            {
                return CopyToServerOrExpression(criteria, (SpcfOrExpression) expressionDto, cycleDetector);
            }
            else
            {
                throw new SpcfIllegalArgumentException("Cannot copy unrecognized subclass of Abstract Logical Expression", 0, 0,
                                         SpcfArchitectureModuleEnum.DataAccess.Id);
            }
        }

        /**
         * Copies a Not Expression DTO to a server Not Expression.
         *
         * @param criteria
         *            the entity criteria, used for coercion if there are any property expressions that are "leaf nodes" of this
         *            logical expression tree. If there are no property expression leaf nodes underneath this subtree, then it's OK to
         *            pass null here.
         * @param expressionDto
         *            the Not Expression DTO
         * @param cycleDetector
         *            a temporary object for holding all the visited nodes so far in the logical expression tree
         *
         * @return the server Not Expression
         *
         * @throws CircularDependencyException
         *             if a cycle is detected in the logical expression
         * @throws IllegalArgumentException
         *             if expression validation fails
         */
        private static NotExpression CopyToServerNotExpression(EntityCriteria criteria, SpcfNotExpression expressionDto,
                                            SpcfHashMap<SpcfAbstractExpression, Object> cycleDetector)
        {
            return Expression.Not(CopyToServerExpression(criteria, expressionDto.Rhs, cycleDetector));
        }

        /**
         * Copies an Is Null Expression DTO to a server Is Null Expression.
         *
         * @param expressionDto
         *            the Is Null Expression DTO
         *
         * @return the server Is Null Expression
         *
         * @throws IllegalArgumentException
         *             if property ID validation fails
         */
        private static PropertyExpression CopyToServerIsNullPropertyExpression(SpcfIsNullExpression expressionDto)
        {
            return Expression.IsNull(CopyToServerBasicPropertyId(expressionDto.Property));
        }

        /**
         * Copies an Is Not Null Expression DTO to a server Is Not Null Expression.
         *
         * @param expressionDto
         *            the Is Not Null Expression DTO
         *
         * @return the server Is Not Null Expression
         *
         * @throws IllegalArgumentException
         *             if property ID validation fails
         */
        private static PropertyExpression CopyToServerIsNotNullPropertyExpression(SpcfIsNotNullExpression expressionDto)
        {
            return Expression.IsNotNull(CopyToServerBasicPropertyId(expressionDto.Property));
        }

        /**
         * Copies a Match Property Expression DTO to a server Match Property Expression.
         *
         * @param expressionDto
         *            the Match Property Expression DTO
         *
         * @return the server Match Property Expression
         *
         * @throws IllegalArgumentException
         *             if expression validation fails
         */
        private static MatchPropertyExpression CopyToServerMatchPropertyExpression(SpcfMatchPropertyExpression expressionDto)
        {
            SpcfMatchPropertyKind kind = expressionDto.Kind;
            BasicPropertyId property = CopyToServerBasicPropertyId(expressionDto.Property);

            switch(kind)
            {
                case SpcfMatchPropertyKind.LessThan:
                    // The other property is copied only inside the chosen branch. A null other
                    // property fails the null check in CopyToServerBasicPropertyId.
                    return Expression.PropertyLessThan(property, CopyToServerBasicPropertyId(expressionDto.OtherProperty));

                case SpcfMatchPropertyKind.Equal:
                    return Expression.PropertyEqual(property, CopyToServerBasicPropertyId(expressionDto.OtherProperty));

                case SpcfMatchPropertyKind.NotEqual:
                    return Expression.PropertyNotEqual(property, CopyToServerBasicPropertyId(expressionDto.OtherProperty));

                case SpcfMatchPropertyKind.LessThanOrEqual:
                    return Expression.PropertyLessThanOrEqual(property, CopyToServerBasicPropertyId(expressionDto.OtherProperty));

                case SpcfMatchPropertyKind.GreaterThanOrEqual:
                    return Expression.PropertyGreaterThanOrEqual(property, CopyToServerBasicPropertyId(expressionDto.OtherProperty));

                // Any kind not listed falls back to GreaterThan, so an unmapped enum value
                // silently becomes a greater-than comparison instead of failing.
                case SpcfMatchPropertyKind.GreaterThan:
                default:
                    return Expression.PropertyGreaterThan(property, CopyToServerBasicPropertyId(expressionDto.OtherProperty));
            }
        }


        /**
         * Converts the passed in string value to its corresponding coerced type, based on the value type of the property that the entity has.
         *
         * @param criteria
         *            the entity criteria
         * @param propertyId
         *            the property ID of the property that we want to convert the string into.
         * @param fromValue
         *            the string value to coerce
         *
         * @return an object of the appropriate type for the property contained within the entity
         *
         * @throws NullPointerException
         *             if any argument is null
         * @throws UndefinedPropertyException
         *             if the property ID is not a property in the entity
         * @throws TypeMismatchException
         *             if the string cannot be coerced into the value type of the property
         */
        private static Object Coerce(EntityCriteria criteria, BasicPropertyId propertyId, string fromValue)
        {
            // don't need to null check criteria, propertyId, and fromValue because the Entity and conversion methods do that

            AbstractEntityType type = criteria.EntityType;
            // The lookup searches the type's property closure, so properties reached through the
            // type's closure are accepted as well as those declared directly.
            AbstractPropertyDefinition propertyDef = type.FindPropertyDefinitionInClosure(propertyId.InternalName);
            if(propertyDef == null)
            {
                // An unknown property is reported before any conversion is tried, so a bad field
                // name never shows up as a type mismatch.
                throw new UndefinedPropertyException(EntityTypes.PrettyPrint(propertyId.InternalName) + " is not a valid Property for criteria for " + type.EntityInfo.SafeDisplayName);
            }
            // The conversion is chosen from the property's actual type, not from the text, so the
            // same string "1" becomes an int, long, double or decimal depending on the field.
            Type actualPropertyType = propertyDef.ActualType;

            // Every conversion failure, including a format error, an overflow or a null value
            // rejected by a converter, is rethrown below as a TypeMismatchException. Callers never
            // see the underlying exception type.
            try
            {
                if(actualPropertyType == typeof(Boolean))
                {
                    // Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
                    // white space. "1" or "yes" fails and becomes a TypeMismatchException.
                    return Boolean.Parse(fromValue);
                }
                else if(actualPropertyType == typeof(int))
                {
                    // Numbers are parsed in the invariant culture, as the server side writes them.
                    // Text outside the Int32 range, such as "3000000000", overflows and becomes a
                    // TypeMismatchException.
                    return Int32.Parse(fromValue, CultureInfo.InvariantCulture);
                }
                else if(actualPropertyType == typeof(long))
                {
                    // A null string is rejected here, as in every conversion but the string one.
                    return Int64.Parse(fromValue, CultureInfo.InvariantCulture);
                }
                else if(actualPropertyType == typeof(double))
                {
                    return Double.Parse(fromValue, CultureInfo.InvariantCulture);
                }
                else if(actualPropertyType == typeof(SpcfDecimal))
                {
                    return SpcfDecimal.CreateInstance(fromValue);
                }
                else if (actualPropertyType == typeof(SpcfMoney))
                {
                    // Money values are parsed with the same decimal rules as SpcfDecimal and then
                    // wrapped.
                    return new SpcfMoney(SpcfDecimal.CreateInstance(fromValue));
                }
                else if(actualPropertyType == typeof(string))
                {
                    // String properties take the raw text unchanged, and a null value stays null.
                    return fromValue;
                }
                else if(actualPropertyType == typeof(SpcfCalendar))
                {
                    // Calendar values must be ISO 8601 text, such as "2001-02-03T04:05:06".
                    return SpcfCalendar.FromISO8601(fromValue);
                }
                else
                {
                    return SpcfUniqueId.CreateInstance(fromValue);
                }
            }
            catch(Exception e)
            {
                // The message names both the offending text and the target type, so the client can
                // tell which value was rejected.
                throw new TypeMismatchException("Cannot convert value '" + fromValue + "' to '" + SpcfClass.CreateInstance(actualPropertyType).FullName +
                                                "': " + e);
            }
        }

        /**
         * Copies a Match Value Expression DTO to a server Match Value Expression.
         *
         * @param criteria
         *            the entity criteria, used for coercion
         * @param expressionDto
         *            the Match Value Expression DTO
         *
         * @return the server Match Value Expression
         *
         * @throws IllegalArgumentException
         *             if expression validation fails
         * @throws UndefinedPropertyException
         *             if the property ID is not a property in the entity
         * @throws TypeMismatchException
         *             if the string cannot be coerced into the value type of the property
         */
        private static MatchValueExpression CopyToServerMatchValueExpression(EntityCriteria criteria, SpcfMatchValueExpression expressionDto)
        {
            SpcfMatchValueKind kind = expressionDto.Kind;
            BasicPropertyId property = CopyToServerBasicPropertyId(expressionDto.Property);
            // The match value is coerced using the left-hand property even for IdEqual. That kind
            // therefore still needs a valid property, and the value must convert to that
            // property's type.
            Object value = Coerce(criteria, property, expressionDto.MatchValue);

            switch(kind)
            {
                case SpcfMatchValueKind.LessThan:
                    return Expression.LessThan(property, value);

                case SpcfMatchValueKind.Equal:
                    return Expression.Equal(property, value);

                case SpcfMatchValueKind.NotEqual:
                    return Expression.NotEqual(property, value);

                case SpcfMatchValueKind.LessThanOrEqual:
                    return Expression.LessThanOrEqual(property, value);

                case SpcfMatchValueKind.GreaterThanOrEqual:
                    return Expression.GreaterThanOrEqual(property, value);

                case SpcfMatchValueKind.GreaterThan:
                    return Expression.GreaterThan(property, value);

                case SpcfMatchValueKind.Like:
                    return Expression.Like(property, value);

                case SpcfMatchValueKind.CaseInsensitiveLike:
                    return Expression.CaseInsensitiveLike(property, value);

                // Any kind not listed, as well as IdEqual, produces an id match. The property is
                // not used, only the coerced value.
                case SpcfMatchValueKind.IdEqual:
                default:
                    return Expression.IdEqual(value);
            }
        }

        /**
         * Copies an In Expression DTO to a server In Expression.
         *
         * @param criteria
         *            the entity criteria
         * @param expressionDto
         *            the In Expression DTO
         *
         * @return the server In Expression
         *
         * @throws IllegalArgumentException
         *             if expression validation fails
         * @throws UndefinedPropertyException
         *             if the property ID is not a property in the entity
         * @throws TypeMismatchException
         *             if a property value cannot be coerced into the value type of the property
         */
        private static InExpression CopyToServerInExpression(EntityCriteria criteria, SpcfInExpression expressionDto)
        {
            BasicPropertyId property = CopyToServerBasicPropertyId(expressionDto.Property);
            ISpcfDataList<string> stringValueList = expressionDto.InValueCollection;
            // An empty list is accepted and produces an In expression with zero values. Only a
            // null list is rejected.
            SpcfParamValidator.CheckIsNotNull(stringValueList, "valuesList");

            // The array is sized from the list's Size, so the iterator must yield exactly that
            // many items. One more would overrun the array, and fewer would leave trailing nulls.
            Object[] values = new Object[stringValueList.Size];
            int valueNum = 0;

            ISpcfIterator<string> stringValuesIterator = stringValueList.Iterator;
            while(stringValuesIterator.HasNext())
            {
                // Each value is coerced against the same property type. The first value that fails
                // to convert aborts the whole expression.
                values[valueNum] = Coerce(criteria, property, stringValuesIterator.Next());
                valueNum++;
            }

            // The property id is copied a second time here rather than reusing the one above. The
            // two copies are built from the same DTO.
            return Expression.In(CopyToServerBasicPropertyId(expressionDto.Property), values);
        }

        /**
         * Copies a Between Expression DTO to a server Between Expression.
         *
         * @param criteria
         *            the entity criteria
         * @param expressionDto
         *            the Between Expression DTO
         *
         * @return the server Between Expression
         *
         * @throws IllegalArgumentException
         *             if expression validation fails
         * @throws UndefinedPropertyException
         *             if the property ID is not a property in the entity
         * @throws TypeMismatchException
         *             if a property value cannot be coerced into the value type of the property
         */
        private static BetweenExpression CopyToServerBetweenExpression(EntityCriteria criteria, SpcfBetweenExpression expressionDto)
        {
            BasicPropertyId property = CopyToServerBasicPropertyId(expressionDto.Property);
            // Both bounds are coerced to the property type, but their order is not checked. A low
            // value above the high value is passed through unchanged.
            Object lowValue = Coerce(criteria, property, expressionDto.LowValue);
            Object highValue = Coerce(criteria, property, expressionDto.HighValue);

            return Expression.Between(property, lowValue, highValue);
        }

        /**
         * Copies a Abstract Property Expression DTO to a server Abstract Property Expression.
         *
         * @param criteria
         *            the entity criteria
         * @param expressionDto
         *            the Abstract Property Expression DTO
         *
         * @return the server Abstract Property Expression
         *
         * @throws IllegalArgumentException
         *             if the expression cannot be copied for any reason
         */
        private static PropertyExpression CopyToServerPropertyExpression(EntityCriteria criteria, SpcfAbstractPropertyExpression expressionDto)
        {
            // IsNull and IsNotNull take no value, so they need no criteria for coercion. Only the
            // value-bearing kinds use the criteria.
            if(expressionDto is SpcfIsNullExpression)
            {
                return CopyToServerIsNullPropertyExpression((SpcfIsNullExpression) expressionDto);
            }
            if(expressionDto is SpcfIsNotNullExpression)
            {
                return CopyToServerIsNotNullPropertyExpression((SpcfIsNotNullExpression) expressionDto);
            }
            else if(expressionDto is SpcfMatchPropertyExpression)
            {
                return CopyToServerMatchPropertyExpression((SpcfMatchPropertyExpression) expressionDto);
            }
            else if(expressionDto is SpcfMatchValueExpression)
            {
                return CopyToServerMatchValueExpression(criteria, (SpcfMatchValueExpression) expressionDto);
            }
            else if(expressionDto is SpcfInExpression)
            {
                return CopyToServerInExpression(criteria, (SpcfInExpression) expressionDto);
            }
            else if(expressionDto is SpcfBetweenExpression)
            {
                return CopyToServerBetweenExpression(criteria, (SpcfBetweenExpression) expressionDto);
            }
            else
            {
                throw new SpcfIllegalArgumentException("Cannot copy unrecognized subclass of Abstract Property Expression", 0, 0,
                                         SpcfArchitectureModuleEnum.DataAccess.Id);
            }
        }


        /**
         * Copies an Abstract Expression DTO to a server Expression.
         *
         * @param criteria
         *            the entity criteria, used for coercion if there are any property expressions that are "leaf nodes" in the logical
         *            expression tree passed in here. If there are no property expression leaf nodes underneath this subtree, then it's OK
         *            to pass null here.
         * @param expressionDto
         *            the Abstract Expression DTO
         * @param cycleDetector
         *            a temporary object for holding all the visited nodes so far in the logical expression tree
         *
         * @return the server Expression
         *
         * @throws IllegalArgumentException
         *             if the expression cannot be copied for any reason
         */
        private static ServerExpression CopyToServerExpression(EntityCriteria criteria, SpcfAbstractExpression expressionDto,
                                            SpcfHashMap<SpcfAbstractExpression, Object> cycleDetector)
        {
            // A null node anywhere in the tree, including a null Lhs or Rhs of an And/Or, or the
            // operand of a NOT, fails here.
            SpcfParamValidator.CheckIsNotNull(expressionDto, "expressionDto");

            // Dispatch order matters only if a DTO type is both logical and NOT. The first
            // matching branch wins.
            if(expressionDto is SpcfAbstractLogicalExpression)
            {
                // A logical node already in the detector means this node object was visited
                // before. Without this check a self-referencing And/Or tree would recurse until
                // the stack overflows.
                if(cycleDetector.ContainsKey(expressionDto))
                {
                    throw new CircularDependencyException("Cycle encountered in logical expression");
                }

                // The node must be registered before its children are copied, so a child that
                // points back to this node is caught by the check above.
                cycleDetector.Add(expressionDto, null);
                return CopyToServerLogicalExpression(criteria, (SpcfAbstractLogicalExpression) expressionDto, cycleDetector);
            }
            else if(expressionDto is SpcfNotExpression)
            {
                // NOT nodes are tracked like And/Or nodes because a NOT whose operand leads back
                // to itself would otherwise recurse without end.
                if(cycleDetector.ContainsKey(expressionDto))
                {
                    throw new CircularDependencyException("Cycle encountered in NOT expression");
                }
                cycleDetector.Add(expressionDto, null);
                return CopyToServerNotExpression(criteria, (SpcfNotExpression) expressionDto, cycleDetector);
            }
            else if(expressionDto is SpcfAbstractPropertyExpression)
            {
                // Property expressions are leaves with no child expressions, so they are never
                // recorded in the cycle detector.
                return CopyToServerPropertyExpression(criteria, (SpcfAbstractPropertyExpression) expressionDto);
            }
            else
            {
                throw new SpcfIllegalArgumentException("Cannot copy unrecognized subclass of Abstract Expression", 0, 0,
                                         SpcfArchitectureModuleEnum.DataAccess.Id);
            }
        }


        /**
         * Creates an empty criteria of the appropriate static or dynamic type as passed in.
         *
         * @param typeString
         *            the type string that identifies the dynamic or static type that the criteria should be created for
         * @param criteriaDto
         *            Needed for error messages.
         *
         * @return the empty criteria
         *
         * @throws UndefinedTypeException
         *             if the Static Entity Type cannot be resolved
         */
        internal static EntityCriteria CreateCriteria(string typeString, SpcfCriteria criteriaDto)
        {
            EntityCriteria serverCriteria = null;

            // Dynamic and static type strings resolve through separate registries. The dynamic
            // form needs a simple type name, model name and model version encoded in the string.
            if(EntityTypes.IsDynamicTypeString(typeString))
            {
                // create a dynamic entity criteria
                DynamicEntityType dynamicType = AbstractEntityType.GetDynamicEntityType(EntityTypes.GetSimpleTypeNameFromTypeString(typeString),
                                                        EntityTypes.GetSimpleModelNameFromTypeString(typeString),
                                                        EntityTypes.GetModelVersionFromTypeString(typeString));
                // An unknown dynamic type yields null instead of an exception, so it is turned
                // into UndefinedTypeException here.
                if(dynamicType == null)
                {
                    throw new UndefinedTypeException("Unable to resolve '" + typeString + "' to a Dynamic Entity Type for criteria DTO");
                }

                serverCriteria = new EntityCriteria(dynamicType);
            }
            else
            {
                // create a static entity criteria
                Type type = null;
                EntityType staticType;
                try
                {
                    // Passing false means the lookup is expected to throw
                    // SpcfClassNotFoundException for an unknown name rather than return a value.
                    // That exception is converted below.
                    type = EntityTypes.GetTypeFromTypeString(typeString, false);
                }
                catch(SpcfClassNotFoundException e)
                {
                    throw new UndefinedTypeException("Unable to resolve '" + typeString + "' to an actual type for criteria DTO: " + e);
                }

                staticType = AbstractEntityType.GetEntityType(type);
                // A type that resolves but is not a registered entity type is still rejected, so
                // arbitrary loadable types cannot become criteria.
                if(staticType == null)
                {
                    throw new UndefinedTypeException("Unable to resolve '" + typeString + "' to an Entity Type for criteria DTO");
                }

                // The criteria is built from the CLR type. The entity type lookup above serves
                // only as validation.
                serverCriteria = new EntityCriteria(type);
            }

            // Criteria always eager-load dynamic values, so filters and paths on dynamic
            // properties see loaded data.
            serverCriteria.EagerLoadDynamicValues = true;
            return serverCriteria;
        }


        /**
         * Copies a criteria DTO to the specified server criteria.
         *
         * @param criteria
         *            the server criteria
         * @param criteriaDto
         *            the criteria DTO
         *
         * @throws IllegalArgumentException
         *             if element validation fails
         */
        private static void CopyToServerCriteria(EntityCriteria criteria, SpcfCriteria criteriaDto)
        {
            // The paging values are copied as given, with no range check here.
            criteria.FirstResult = criteriaDto.FirstResult;
            criteria.MaxResults = criteriaDto.MaxResults;

            ISpcfDataList<SpcfCriteriaOrder> orderDtos = criteriaDto.OrderCollection;
            // The order, path and expression collections must be present, even if empty. A null
            // collection is rejected while an empty one adds nothing.
            SpcfParamValidator.CheckIsNotNull(orderDtos, "orders");
            ISpcfIterator<SpcfCriteriaOrder> orderDtosIterator = orderDtos.Iterator;
            while(orderDtosIterator.HasNext())
            {
                // Orders are added in DTO order, so the first order is the primary sort key.
                criteria.AddOrder(CopyToServerCriteriaOrder(orderDtosIterator.Next()));
            }

            ISpcfDataList<SpcfPath> pathDtos = criteriaDto.PathCollection;
            SpcfParamValidator.CheckIsNotNull(pathDtos, "paths");
            ISpcfIterator<SpcfPath> pathDtosIterator = pathDtos.Iterator;
            while(pathDtosIterator.HasNext())
            {
                criteria.AddPath(CopyToServerPath(pathDtosIterator.Next()));
            }

            ISpcfDataList<SpcfAbstractExpression> expressionDtos = criteriaDto.ExpressionCollection;
            SpcfParamValidator.CheckIsNotNull(expressionDtos, "expressions");
            // One detector is shared by every top-level expression of this criteria, and entries
            // are never removed. A logical or NOT node object reached a second time, even from a
            // different top-level expression or a sibling branch, is therefore reported as a
            // cycle, not only a true self-reference.
            var cycleDetector = SpcfHashMap<object, object>.CreateInstance<SpcfAbstractExpression, object>();
            ISpcfIterator<SpcfAbstractExpression> expressionDtosIterator = expressionDtos.Iterator;
            while(expressionDtosIterator.HasNext())
            {
                // Each top-level expression is added separately to the criteria. All of them are
                // coerced against this criteria's entity type.
                criteria.AddExpression(CopyToServerExpression(criteria, expressionDtosIterator.Next(), cycleDetector));
            }
        }

        /**
         * Copies a criteria DTO to a server criteria of the appropriate dynamic or static type as passed in.
         *
         * @param typeString
         *            the type string that identifies the dynamic or static type that the criteria should be created for
         * @param criteriaDto
         *            the criteria DTO
         *
         * @return the server criteria
         *
         * @throws UndefinedTypeException
         *             if the Static Entity Type or Dynamic Entity Type cannot be resolved
         * @throws IllegalArgumentException
         *             if element validation fails
         */
        internal static EntityCriteria CopyToServerCriteria(string typeString, SpcfCriteria criteriaDto)
        {
            // Both arguments are checked before any type resolution, so a null argument never
            // surfaces as an unresolved type.
            SpcfParamValidator.CheckIsNotNull(typeString, "typeString");
            SpcfParamValidator.CheckIsNotNull(criteriaDto, "criteriaDto");

            // create the appropriate criteria of the type specified
            EntityCriteria serverCriteria = CreateCriteria(typeString, criteriaDto);

            // copy in all the sub objects of the criteria
            CopyToServerCriteria(serverCriteria, criteriaDto);

            return serverCriteria;
        }

        /**
         * Prevent instantiation.
         */
        private SpcfQueryDtoToServerTransforms()
        {
        }
    }
}
