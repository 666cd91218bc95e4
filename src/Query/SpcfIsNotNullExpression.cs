/*
 * A property expression subtype with no members of its own; its type alone carries its meaning.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfIsNotNullExpression : SpcfAbstractPropertyExpression
	{
	}

}
