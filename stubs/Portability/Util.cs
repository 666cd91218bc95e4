// Stand-in for the framework's Portability.Util and Portability.Reflect namespaces (not the real
// framework): decimal, money and calendar values, and class names.
using System;
using System.Globalization;

namespace Intuit.Spc.Foundations.Portability.Util
{
	/// <summary>
	/// A decimal value, written and read in the invariant culture; equal by value.
	/// </summary>
	[Serializable]
	public sealed class SpcfDecimal
	{
		private readonly decimal mValue;

		private SpcfDecimal(decimal value)
		{
			mValue = value;
		}

		public static SpcfDecimal CreateInstance(int value)
		{
			return new SpcfDecimal(value);
		}

		public static SpcfDecimal CreateInstance(double value)
		{
			return new SpcfDecimal((decimal)value);
		}

		public static SpcfDecimal CreateInstance(string value)
		{
			return new SpcfDecimal(decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Rounds half away from zero to exactly scale decimals, so 5 with scale 2 is 5.00.
		/// </summary>
		public SpcfDecimal SetScale(int scale)
		{
			// Adding a zero of the wanted scale pads the rounded value with trailing zeros.
			return new SpcfDecimal(Math.Round(mValue, scale, MidpointRounding.AwayFromZero) + new decimal(0, 0, 0, false, (byte)scale));
		}

		public override string ToString()
		{
			return mValue.ToString(CultureInfo.InvariantCulture);
		}

		public override bool Equals(object obj)
		{
			return obj is SpcfDecimal && ((SpcfDecimal)obj).mValue == mValue;
		}

		public override int GetHashCode()
		{
			return mValue.GetHashCode();
		}
	}

	[Serializable]
	public sealed class SpcfMoney
	{
		private readonly SpcfDecimal mAmount;

		public SpcfMoney(SpcfDecimal amount)
		{
			mAmount = amount;
		}

		public override string ToString()
		{
			return mAmount.ToString();
		}

		public override bool Equals(object obj)
		{
			return obj is SpcfMoney && ((SpcfMoney)obj).mAmount.Equals(mAmount);
		}

		public override int GetHashCode()
		{
			return mAmount.GetHashCode();
		}
	}

	/// <summary>
	/// A date and time, written as ISO 8601 text such as 2001-02-03T04:05:06.
	/// </summary>
	[Serializable]
	public sealed class SpcfCalendar
	{
		private const string ISO8601 = "yyyy-MM-dd'T'HH:mm:ss";

		private readonly DateTime mValue;

		private SpcfCalendar(DateTime value)
		{
			mValue = value;
		}

		public static SpcfCalendar FromISO8601(string text)
		{
			return new SpcfCalendar(DateTime.ParseExact(text, new string[] { ISO8601, "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None));
		}

		public string ToISO8601()
		{
			return mValue.ToString(ISO8601, CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return ToISO8601();
		}

		public override bool Equals(object obj)
		{
			return obj is SpcfCalendar && ((SpcfCalendar)obj).mValue == mValue;
		}

		public override int GetHashCode()
		{
			return mValue.GetHashCode();
		}
	}
}

namespace Intuit.Spc.Foundations.Portability.Reflect
{
	public sealed class SpcfClass
	{
		private readonly Type mType;

		private SpcfClass(Type type)
		{
			mType = type;
		}

		public static SpcfClass CreateInstance(Type type)
		{
			return new SpcfClass(type);
		}

		public string FullName
		{
			get
			{
				return mType.FullName;
			}
		}
	}

	public class SpcfClassNotFoundException : Exception
	{
		public SpcfClassNotFoundException(string message)
			: base(message)
		{
		}
	}
}
