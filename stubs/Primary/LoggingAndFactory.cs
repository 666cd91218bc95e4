// Stand-in for the framework's Primary.Logging and Component.Factory namespaces (not the real
// framework): a logger that writes to standard error, and the component registry.
using System;
using System.Collections.Generic;
using System.Text;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;

namespace Intuit.Spc.Foundations.Primary.Logging
{
	public static class SpcfLogManager
	{
		public static SpcfLogger GetLogger(Type type)
		{
			return new SpcfLogger(type);
		}
	}

	public sealed class SpcfLogger
	{
		private readonly Type mType;

		internal SpcfLogger(Type type)
		{
			mType = type;
		}

		/// <summary>
		/// True while the environment variable SPCF_LOG_LEVEL is DEBUG, read at each call.
		/// </summary>
		public bool IsDebugEnabled()
		{
			return Environment.GetEnvironmentVariable("SPCF_LOG_LEVEL") == "DEBUG";
		}

		/// <summary>
		/// Writes one line: the type, the method and each name=value pair.
		/// </summary>
		public void LogMethod(string method, string[] names, object[] values)
		{
			StringBuilder line = new StringBuilder(mType.Name).Append('.').Append(method);
			for (int i = 0; names != null && i < names.Length; i++)
			{
				line.Append(' ').Append(names[i]).Append('=').Append(values[i] ?? "null");
			}
			Console.Error.WriteLine(line);
		}
	}
}

namespace Intuit.Spc.Foundations.Component.Factory
{
	/// <summary>
	/// Components by name; the stand-in serves its in-memory repository as "Repository".
	/// </summary>
	public sealed class SpcfComponentFactory
	{
		private static readonly SpcfComponentFactory sInstance = new SpcfComponentFactory();

		private readonly Dictionary<string, object> mComponents = new Dictionary<string, object>();

		private SpcfComponentFactory()
		{
			mComponents.Add("Repository", new SpcfInMemoryRepository());
		}

		public static SpcfComponentFactory Instance
		{
			get
			{
				return sInstance;
			}
		}

		public T GetComponent<T>(string name)
		{
			object component;
			if (!mComponents.TryGetValue(name, out component))
			{
				throw new SpcfIllegalArgumentException("No component is registered as '" + name + "'", 0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
			}
			return (T)component;
		}
	}
}
