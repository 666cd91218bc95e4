using System;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{
	/// <summary>
	/// A type instances as must can posses and in what make them unique.
	/// </summary>
	[Serializable]
	public class SpcfPropertyDefinition : SpcfAbstractPropertyDefinition
	{
	}
}
