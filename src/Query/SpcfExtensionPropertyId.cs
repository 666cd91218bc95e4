/*
 * Extends the property identifier with a model name and an extension name, each kept beside the
 * inherited Name and set on its own.
 */
using Intuit.Spc.Foundations.Primary;
using Intuit.Spc.Foundations.Subsystem.ClientUtil.Query;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{
	public class SpcfExtensionPropertyId : SpcfAbstractPropertyId
	{
		public virtual string ModelName
		{
			get
			{
				return mModelName;
			}
			set
			{
				// As with Name, an empty string is stored as null, while null and non-empty
				// strings are kept as given.
				if (value != null && value.Length == 0)
				{
					mModelName = null;
				}
				else
				{
					mModelName = value;
				}
			}
		}

		public virtual string ExtensionName
		{
			get
			{
				return mExtensionName;
			}
			set
			{
				// The same empty-to-null rule applies to the extension name.
				if (value != null && value.Length == 0)
				{
					mExtensionName = null;
				}
				else
				{
					mExtensionName = value;
				}
			}
		}

		private string mModelName;
		private string mExtensionName;
	}

}
