using System;
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Metadata
{
	/// <summary>
	/// Represents the definition of a dynamically added property.
	/// </summary>
	/// <pre>
	/// SpcfDynamicPropertyDefinition is a specialization of
	/// SpcfAbstractPropertyDefinition.
	/// </pre>
	/// <post>
	/// None.
	/// </post>
	/// <seealso cref= "SpcfAbstractPropertyDefinition"/>
	[Serializable()]
	public class SpcfDynamicPropertyDefinition : SpcfAbstractPropertyDefinition
	{
	}//--- END SpcfDynamicPropertyDefinition

}
