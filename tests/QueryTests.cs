/*
 * Checks SpcfQueryService's conversion between client criteria DTOs and server SpcfEntityCriteria
 * in both directions. Copying to the server resolves the type string, copies paging, orders and
 * paths, and turns each text match value into the property's declared type. Copying back to the
 * DTO keeps every expression kind and id kind, and the round trip gives an equal criteria under
 * any culture. Other tests cover rejection of unknown types, properties and values, repeated
 * logical nodes, null collections and abstract DTO classes. Every test depends on the types and
 * customization that TestModel registers in static state.
 */
using System.Collections.Generic;
using System.Globalization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception;
using Xunit;
using ISpcfExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.ISpcfExpression;
using SpcfAbstractEntityType = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfAbstractEntityType;
using SpcfEntityCriteria = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityCriteria;
using SpcfEntityPath = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityPath;
using ServerCriteriaOrder = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfCriteriaOrder;
using ServerExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfExpression;
using ServerMatchValueExpression = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfMatchValueExpression;
using ServerPath = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query.SpcfPath;

namespace ClientUtil.Tests
{
	public class QueryTests
	{
		public QueryTests()
		{
			// Ensure is empty, but calling it runs TestModel's static constructor before any test
			// uses the registry. That registers Customer, Vendor and Account and saves Customer's
			// customization once; the registrations then persist across tests.
			TestModel.Ensure();
		}

		/// <summary>
		/// The id subclass chosen here decides the server id kind. SpcfStandardPropertyId arrives
		/// as SpcfBasicPropertyId and SpcfDynamicPropertyId stays dynamic, as the expected strings
		/// below show.
		/// </summary>
		private static T Id<T>(string name) where T : SpcfAbstractPropertyId, new()
		{
			T id = new T();
			id.Name = name;
			return id;
		}

		/// <summary>
		/// The DTO carries the match value only as text. CopyToServerCriteria converts it according
		/// to the declared type of the named property.
		/// </summary>
		private static SpcfMatchValueExpression Match(string name, SpcfMatchValueKind kind, string value)
		{
			SpcfMatchValueExpression expression = new SpcfMatchValueExpression();
			expression.Property = Id<SpcfStandardPropertyId>(name);
			expression.Kind = kind;
			expression.MatchValue = value;
			return expression;
		}

		/// <summary>
		/// Collects the typed PropertyValue of each top-level server expression, in order. The cast
		/// assumes every expression is a value match, so use it only on criteria built from Match.
		/// </summary>
		private static List<object> Values(SpcfEntityCriteria criteria)
		{
			List<object> values = new List<object>();
			foreach (ISpcfExpression expression in TestModel.Items(criteria.Expressions.Iterator))
			{
				values.Add(((ServerMatchValueExpression)expression).PropertyValue);
			}
			return values;
		}

		[Fact]
		public void CopyToServerCriteriaForAStaticTypeCopiesPagingOrdersPathsAndCoercedValues()
		{
			SpcfCriteria dto = new SpcfCriteria();
			dto.FirstResult = 10;
			dto.MaxResults = 20;
			SpcfCriteriaOrder order = new SpcfCriteriaOrder();
			order.Property = Id<SpcfStandardPropertyId>("Name");
			order.IsAscending = true;
			dto.AddOrder(order);
			SpcfPath path = new SpcfPath();
			path.AddSegment(Id<SpcfStandardPropertyId>("Orders"));
			path.AddSegment(Id<SpcfDynamicPropertyId>("Lines"));
			dto.AddPath(path);
			// The two arrays pair by index, one text per Customer property type. For example
			// "Visits" is Long, so "7" must arrive as 7L, and "Limit" is Money, so "9.99" arrives
			// as SpcfMoney wrapping the decimal 9.99.
			string[] properties = { "Active", "Age", "Visits", "Rating", "Balance", "Limit", "Name", "Since", "Ref" };
			string[] texts = { "true", "42", "7", "1.5", "2.50", "9.99", "Ann", "2001-02-03T04:05:06", "r-1" };
			for (int i = 0; i < properties.Length; i++)
			{
				dto.AddExpression(Match(properties[i], SpcfMatchValueKind.Equal, texts[i]));
			}

			SpcfEntityCriteria criteria = SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, dto);

			Assert.Same(SpcfAbstractEntityType.GetEntityType(typeof(Customer)), criteria.EntityType);
			// The DTO sets no eager-load flag here, yet the copy turns it on for the criteria and
			// also for each path (checked below).
			Assert.True(criteria.EagerLoadDynamicValues);
			Assert.Equal(10, criteria.FirstResult);
			Assert.Equal(20, criteria.MaxResults);
			Assert.Equal("[SpcfBasicPropertyId(Name) ascending]", criteria.Orders.ToString());
			SpcfEntityPath serverPath = (SpcfEntityPath)TestModel.Items(criteria.Paths.Iterator)[0];
			Assert.True(serverPath.EagerLoadDynamicValues);
			Assert.Equal("[SpcfBasicPropertyId(Orders), SpcfDynamicPropertyId(Lines)]", serverPath.ToString());
			// Boxed values compare by runtime type as well as value, so 42 must arrive as int and
			// 7L as long. If Visits were copied as an int, the assertion would fail.
			object[] expected = { true, 42, 7L, 1.5, SpcfDecimal.CreateInstance("2.50"), new SpcfMoney(SpcfDecimal.CreateInstance("9.99")),
				"Ann", SpcfCalendar.FromISO8601("2001-02-03T04:05:06"), SpcfUniqueId.CreateInstance("r-1") };
			Assert.Equal(expected, Values(criteria));
		}

		[Fact]
		public void CopyToServerCriteriaForADynamicTypeFindsItsOwnAndInheritedProperties()
		{
			// The saved type specializes Customer, adds the dynamic Date property Due, and is
			// addressed as "default:1:QueryInvoice".
			string typeString = TestModel.SaveDynamicType("QueryInvoice");
			SpcfCriteria dto = new SpcfCriteria();
			// Due is declared on the dynamic type itself while Age is inherited from Customer, so
			// property lookup has to search both. A date-only text becomes midnight,
			// 2001-02-03T00:00:00.
			dto.AddExpression(Match("Due", SpcfMatchValueKind.LessThan, "2001-02-03"));
			dto.AddExpression(Match("Age", SpcfMatchValueKind.GreaterThan, "18"));
			dto.AddExpression(Match("Id", SpcfMatchValueKind.IdEqual, "id-1"));

			SpcfEntityCriteria criteria = SpcfQueryService.CopyToServerCriteria(typeString, dto);

			Assert.Equal(typeString, criteria.EntityType.TypeString);
			Assert.True(criteria.EagerLoadDynamicValues);
			Assert.Equal(new object[] { SpcfCalendar.FromISO8601("2001-02-03T00:00:00"), 18, SpcfUniqueId.CreateInstance("id-1") }, Values(criteria));
			// IdEqual keeps its Id property and its unique-id value, as its ToString shows.
			Assert.Equal("IdEqual(SpcfBasicPropertyId(Id), id-1)", TestModel.Items(criteria.Expressions.Iterator)[2].ToString());
		}

		[Fact]
		public void CopyToCriteriaDtoCopiesEveryKindAndCopiesBackToAnEqualCriteria()
		{
			string typeString = TestModel.SaveDynamicType("QueryOrder");
			SpcfEntityCriteria server = new SpcfEntityCriteria(SpcfAbstractEntityType.GetDynamicEntityType("QueryOrder"));
			server.EagerLoadDynamicValues = true;
			server.FirstResult = 5;
			server.MaxResults = 50;
			// All four ids are held as SpcfBasicPropertyId but are the basic, dynamic, extension
			// and custom-field subclasses. The DTO must bring back a matching id class for each
			// one.
			SpcfBasicPropertyId age = new SpcfBasicPropertyId("Age");
			SpcfBasicPropertyId visits = new Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfDynamicPropertyId("Visits");
			SpcfBasicPropertyId extension = new Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfExtensionPropertyId("Code", "crm", "Loyalty");
			SpcfBasicPropertyId custom = new Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfCustomFieldId("Note");
			server.AddOrder(new ServerCriteriaOrder(extension, false));
			server.AddOrder(new ServerCriteriaOrder(custom, true));
			SpcfEntityPath path = new SpcfEntityPath();
			path.EagerLoadDynamicValues = true;
			path.AddSegment(age);
			path.AddSegment(visits);
			server.AddPath(path);
			// The nested tree And(IsNull, Or(IsNotNull, Not(PropertyEqual))) becomes DTO
			// expression 0. The following adds fill indices 1 to 16, so index 5 is
			// PropertyGreaterThanOrEqual, 10 is the Due match, 14 is IdEqual, 15 is In and 16 is
			// Between.
			server.AddExpression(ServerExpression.And(ServerExpression.IsNull(extension), ServerExpression.Or(ServerExpression.IsNotNull(custom), ServerExpression.Not(ServerExpression.PropertyEqual(age, visits)))));
			server.AddExpression(ServerExpression.PropertyNotEqual(age, visits));
			server.AddExpression(ServerExpression.PropertyLessThan(age, visits));
			server.AddExpression(ServerExpression.PropertyLessThanOrEqual(age, visits));
			server.AddExpression(ServerExpression.PropertyGreaterThan(age, visits));
			server.AddExpression(ServerExpression.PropertyGreaterThanOrEqual(age, visits));
			server.AddExpression(ServerExpression.Equal(age, 1));
			server.AddExpression(ServerExpression.NotEqual(age, 2));
			server.AddExpression(ServerExpression.LessThan(visits, 3L));
			server.AddExpression(ServerExpression.LessThanOrEqual(visits, 4L));
			server.AddExpression(ServerExpression.GreaterThan(new SpcfBasicPropertyId("Due"), SpcfCalendar.FromISO8601("2001-02-03T04:05:06")));
			server.AddExpression(ServerExpression.GreaterThanOrEqual(new SpcfBasicPropertyId("Balance"), SpcfDecimal.CreateInstance("1.25")));
			server.AddExpression(ServerExpression.Like(new SpcfBasicPropertyId("Name"), "A%"));
			server.AddExpression(ServerExpression.CaseInsensitiveLike(new SpcfBasicPropertyId("Name"), "a%"));
			server.AddExpression(ServerExpression.IdEqual(SpcfUniqueId.CreateInstance("id-9")));
			server.AddExpression(ServerExpression.In(age, new object[] { 1, 2, 3 }));
			server.AddExpression(ServerExpression.Between(new SpcfBasicPropertyId("Rating"), 1.5, 2.5));

			SpcfCriteria dto = SpcfQueryService.CopyToCriteriaDto(server);

			Assert.Equal(5, dto.FirstResult);
			Assert.Equal(50, dto.MaxResults);
			List<SpcfCriteriaOrder> orders = TestModel.Items(dto.OrderCollection.Iterator);
			// An extension id keeps all three parts: name, model name and extension name.
			SpcfExtensionPropertyId extensionDto = (SpcfExtensionPropertyId)orders[0].Property;
			Assert.Equal(new[] { "Code", "crm", "Loyalty" }, new[] { extensionDto.Name, extensionDto.ModelName, extensionDto.ExtensionName });
			Assert.False(orders[0].IsAscending);
			Assert.IsType<SpcfCustomFieldId>(orders[1].Property);
			// The basic segment Age comes back as a standard id and the dynamic segment Visits as
			// a dynamic id.
			List<SpcfAbstractPropertyId> segments = TestModel.Items(TestModel.Items(dto.PathCollection.Iterator)[0].SegmentCollection.Iterator);
			Assert.IsType<SpcfStandardPropertyId>(segments[0]);
			Assert.IsType<SpcfDynamicPropertyId>(segments[1]);
			List<SpcfAbstractExpression> expressions = TestModel.Items(dto.ExpressionCollection.Iterator);
			SpcfAndExpression and = (SpcfAndExpression)expressions[0];
			Assert.IsType<SpcfIsNullExpression>(and.Lhs);
			SpcfOrExpression or = (SpcfOrExpression)and.Rhs;
			Assert.IsType<SpcfIsNotNullExpression>(or.Lhs);
			SpcfMatchPropertyExpression equal = (SpcfMatchPropertyExpression)((SpcfNotExpression)or.Rhs).Rhs;
			Assert.Equal(SpcfMatchPropertyKind.Equal, equal.Kind);
			Assert.Equal("Visits", equal.OtherProperty.Name);
			Assert.Equal(SpcfMatchPropertyKind.GreaterThanOrEqual, ((SpcfMatchPropertyExpression)expressions[5]).Kind);
			SpcfMatchValueExpression due = (SpcfMatchValueExpression)expressions[10];
			Assert.Equal(SpcfMatchValueKind.GreaterThan, due.Kind);
			// A calendar value crosses to the DTO as ISO 8601 text.
			Assert.Equal("2001-02-03T04:05:06", due.MatchValue);
			Assert.Equal(SpcfMatchValueKind.IdEqual, ((SpcfMatchValueExpression)expressions[14]).Kind);
			// The In values become text, so the ints 1, 2, 3 read back as "1", "2", "3".
			Assert.Equal(new[] { "1", "2", "3" }, TestModel.Items(((SpcfInExpression)expressions[15]).InValueCollection.Iterator));
			SpcfBetweenExpression between = (SpcfBetweenExpression)expressions[16];
			Assert.Equal(new[] { "1.5", "2.5" }, new[] { between.LowValue, between.HighValue });

			// Equality here needs the type string to resolve the same dynamic type and each text
			// value to parse back to its original type. For example, Rating's "1.5" must become
			// the double 1.5 and Visits' "3" the long 3L.
			Assert.Equal(server, SpcfQueryService.CopyToServerCriteria(typeString, dto));

			// Numbers cross as invariant text whatever the culture, both ways.
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE writes decimals with a comma, so any culture-dependent formatting or parsing
			// would give "1,5" or misread "1.5".
			CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
			try
			{
				SpcfCriteria german = SpcfQueryService.CopyToCriteriaDto(server);
				between = (SpcfBetweenExpression)TestModel.Items(german.ExpressionCollection.Iterator)[16];
				Assert.Equal(new[] { "1.5", "2.5" }, new[] { between.LowValue, between.HighValue });
				Assert.Equal(server, SpcfQueryService.CopyToServerCriteria(typeString, german));
			}
			finally
			{
				// CurrentCulture belongs to the running thread, so it is restored here; otherwise
				// later tests on the same thread would run under German formatting.
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void CopyToServerPathsKeepsThePathsAndTheirSegmentsInOrder()
		{
			Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection.ISpcfDataList<SpcfPath> paths =
				Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection.SpcfDataListFactory.CreateInstance<SpcfPath>(typeof(SpcfPath));
			foreach (string[] names in new[] { new[] { "Orders", "Lines" }, new[] { "Owner" } })
			{
				SpcfPath path = new SpcfPath();
				foreach (string name in names)
				{
					path.AddSegment(Id<SpcfStandardPropertyId>(name));
				}
				paths.Add(path);
			}

			// The server paths come back as a collection whose iterator yields them in the order
			// they were added.
			List<ServerPath> serverPaths = TestModel.Items(SpcfQueryService.CopyToServerPaths(paths).Iterator);

			Assert.Equal(2, serverPaths.Count);
			Assert.Equal("[SpcfBasicPropertyId(Orders), SpcfBasicPropertyId(Lines)]", serverPaths[0].ToString());
			Assert.Equal("[SpcfBasicPropertyId(Owner)]", serverPaths[1].ToString());
			// The second path is also eager-loading, so the flag is set on every copied path, not
			// only the first.
			Assert.True(((SpcfEntityPath)serverPaths[1]).EagerLoadDynamicValues);
		}

		[Fact]
		public void CopyToServerCriteriaRejectsUnknownTypesPropertiesAndValues()
		{
			SpcfCriteria empty = new SpcfCriteria();
			// Three unknown forms are refused: a name that is no type, a CLR type never registered
			// as an entity, and a dynamic-type string naming no saved type.
			Assert.Throws<SpcfUndefinedTypeException>(() => SpcfQueryService.CopyToServerCriteria("No.Such.Type", empty));
			Assert.Throws<SpcfUndefinedTypeException>(() => SpcfQueryService.CopyToServerCriteria("System.String", empty));
			Assert.Throws<SpcfUndefinedTypeException>(() => SpcfQueryService.CopyToServerCriteria("default:1:NoSuchType", empty));

			SpcfCriteria unknownProperty = new SpcfCriteria();
			unknownProperty.AddExpression(Match("Shoe", SpcfMatchValueKind.Equal, "1"));
			// Customer declares no "Shoe", so lookup fails on the property before any value is
			// read.
			Assert.Throws<SpcfUndefinedPropertyException>(() => SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, unknownProperty));

			SpcfCriteria badValue = new SpcfCriteria();
			badValue.AddExpression(Match("Age", SpcfMatchValueKind.Equal, "old"));
			// "old" cannot be parsed as Age's Integer type, so the conversion refuses it.
			Assert.Throws<SpcfTypeMismatchException>(() => SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, badValue));

			// An empty value is no number: it is refused, not read as 0.
			SpcfCriteria emptyValue = new SpcfCriteria();
			emptyValue.AddExpression(Match("Visits", SpcfMatchValueKind.Equal, ""));
			Assert.Throws<SpcfTypeMismatchException>(() => SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, emptyValue));
		}

		[Fact]
		public void CopyToServerCriteriaRejectsALogicalOrNotNodeReachedTwice()
		{
			// The same Or node hangs on both sides of the And, so converting the tree reaches it
			// twice. The service raises SpcfCircularDependencyException even though the graph has
			// no cycle.
			SpcfIsNullExpression isNull = new SpcfIsNullExpression();
			isNull.Property = Id<SpcfStandardPropertyId>("Name");
			SpcfOrExpression or = new SpcfOrExpression();
			or.Lhs = isNull;
			or.Rhs = isNull;
			SpcfAndExpression and = new SpcfAndExpression();
			and.Lhs = or;
			and.Rhs = or;
			SpcfCriteria logical = new SpcfCriteria();
			logical.AddExpression(and);
			Assert.Throws<SpcfCircularDependencyException>(() => SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, logical));

			// Adding one Not instance as two top-level expressions is refused too, so repeat
			// detection spans the whole criteria, not just a single tree.
			SpcfNotExpression not = new SpcfNotExpression();
			not.Rhs = isNull;
			SpcfCriteria twice = new SpcfCriteria();
			twice.AddExpression(not);
			twice.AddExpression(not);
			Assert.Throws<SpcfCircularDependencyException>(() => SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, twice));
		}

		[Fact]
		public void CopyToServerCriteriaRejectsNullCollectionsAndUnknownDtoClasses()
		{
			SpcfCriteria noOrders = new SpcfCriteria();
			// A null OrderCollection is refused as an illegal argument rather than treated as
			// empty.
			noOrders.OrderCollection = null;
			Assert.Throws<SpcfIllegalArgumentException>(() => SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, noOrders));

			SpcfCriteria plainExpression = new SpcfCriteria();
			// An instance of the base expression class is not one of the concrete kinds the copy
			// handles, so it is refused.
			plainExpression.AddExpression(new SpcfAbstractExpression());
			Assert.Throws<SpcfIllegalArgumentException>(() => SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, plainExpression));

			SpcfCriteria plainId = new SpcfCriteria();
			SpcfIsNullExpression isNull = new SpcfIsNullExpression();
			// The same holds for an instance of the base property id class used as a property.
			isNull.Property = new SpcfAbstractPropertyId();
			plainId.AddExpression(isNull);
			Assert.Throws<SpcfIllegalArgumentException>(() => SpcfQueryService.CopyToServerCriteria(TestModel.CustomerType, plainId));
		}
	}
}
