/*
 * A logical expression type with no members of its own; only its type tells it apart.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfOrExpression : SpcfAbstractLogicalExpression
	{
	}

}
