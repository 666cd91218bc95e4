/*
 * A property identifier subtype that adds nothing to the inherited Name; only its type sets it
 * apart.
 */
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfCustomFieldId : SpcfAbstractPropertyId
	{
	}

}
