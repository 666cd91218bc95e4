/*
 * Holds an optional property name; the query orderings, match expressions and path segments refer
 * to it, and subclasses add further identifying fields.
 */
using Intuit.Spc.Foundations.Primary;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfAbstractPropertyId
	{
		public virtual string Name
		{
			get
			{
				return mName;
			}
			set
			{
				// An empty string is stored as null, so an empty name and an unset name both read
				// back as null.
				if (value != null && value.Length == 0)
				{
					mName = null;
				}
				else
				{
					mName = value;
				}
			}
		}

		private string mName;
	}

}
