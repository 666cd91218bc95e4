using System;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{
	/// <summary>
	/// Describes a property that the instances of a type must or can possess.
	/// </summary>
	[Serializable]
	public class SpcfPropertyDefinition : SpcfAbstractPropertyDefinition
	{
	}
}
