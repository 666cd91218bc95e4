// Stand-in for the framework's Portability namespace (not the real framework): ids, argument
// checks and the exceptions that src/ raises.
using System;

namespace Intuit.Spc.Foundations.Portability
{
	/// <summary>
	/// A unique id held as a string; equal when the strings are equal.
	/// </summary>
	[Serializable]
	public sealed class SpcfUniqueId
	{
		private readonly string mValue;

		private SpcfUniqueId(string value)
		{
			mValue = value;
		}

		public static SpcfUniqueId CreateInstance(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new SpcfIllegalArgumentException("A unique id needs a non-empty value", 0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
			}
			return new SpcfUniqueId(value);
		}

		internal static SpcfUniqueId NewId()
		{
			return new SpcfUniqueId(Guid.NewGuid().ToString());
		}

		public override string ToString()
		{
			return mValue;
		}

		public override bool Equals(object obj)
		{
			return obj is SpcfUniqueId && ((SpcfUniqueId)obj).mValue == mValue;
		}

		public override int GetHashCode()
		{
			return mValue.GetHashCode();
		}
	}

	public static class SpcfParamValidator
	{
		public static void CheckIsNotNull(object value, string name)
		{
			CheckIsNotNull(value, name, 0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
		}

		public static void CheckIsNotNull(object value, string name, int errorCode, int severity, int moduleId)
		{
			if (value == null)
			{
				throw new SpcfIllegalArgumentException("'" + name + "' must not be null", errorCode, severity, moduleId);
			}
		}
	}

	/// <summary>
	/// The architecture modules that tag an exception; src/ names only DataAccess.
	/// </summary>
	public sealed class SpcfArchitectureModuleEnum
	{
		public static readonly SpcfArchitectureModuleEnum DataAccess = new SpcfArchitectureModuleEnum(4);

		private readonly int mId;

		private SpcfArchitectureModuleEnum(int id)
		{
			mId = id;
		}

		public int Id
		{
			get
			{
				return mId;
			}
		}
	}

	public class SpcfIllegalArgumentException : Exception
	{
		public SpcfIllegalArgumentException(string message, int errorCode, int severity, int moduleId)
			: base(message)
		{
		}
	}

	public class SpcfUnsupportedOperationException : Exception
	{
		public SpcfUnsupportedOperationException(string message, int errorCode, int severity, int moduleId)
			: base(message)
		{
		}
	}
}
