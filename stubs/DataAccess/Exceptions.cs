// Stand-in for the framework's DataAccess.Util.Exception namespace (not the real framework).
namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception
{
	public class SpcfStaleStateException : System.Exception
	{
		public SpcfStaleStateException(string message)
			: base(message)
		{
		}
	}

	public class SpcfModelConstraintException : System.Exception
	{
		public SpcfModelConstraintException(string message)
			: base(message)
		{
		}
	}

	public class SpcfUndefinedTypeException : System.Exception
	{
		public SpcfUndefinedTypeException(string message)
			: base(message)
		{
		}
	}

	public class SpcfUndefinedPropertyException : System.Exception
	{
		public SpcfUndefinedPropertyException(string message)
			: base(message)
		{
		}
	}

	public class SpcfTypeMismatchException : System.Exception
	{
		public SpcfTypeMismatchException(string message)
			: base(message)
		{
		}
	}

	public class SpcfCircularDependencyException : System.Exception
	{
		public SpcfCircularDependencyException(string message)
			: base(message)
		{
		}
	}
}
