/*
 * Declares an empty internal class with no members or behavior in the ClientUtil namespace.
 */
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil
{
	internal class NamespaceDoc
	{
	}
}
