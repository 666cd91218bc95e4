// Stand-in for the framework's Portability.Collections and DataAccess.Util.Collection namespaces
// (not the real framework): lists, maps and their iterators over the .NET collections.
using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;

namespace Intuit.Spc.Foundations.Portability.Collections
{
	public interface ISpcfIterator<T>
	{
		bool HasNext();

		T Next();
	}

	/// <summary>
	/// An ordered list; its iterator walks the items in insertion order.
	/// </summary>
	[Serializable]
	public abstract class SpcfList<T>
	{
		private readonly List<T> mItems;

		protected SpcfList(int capacity)
		{
			mItems = new List<T>(capacity);
		}

		public void Add(T item)
		{
			mItems.Add(item);
		}

		public bool Remove(T item)
		{
			return mItems.Remove(item);
		}

		public int Size
		{
			get
			{
				return mItems.Count;
			}
		}

		public ISpcfIterator<T> Iterator
		{
			get
			{
				return new ListIterator(mItems);
			}
		}

		public override string ToString()
		{
			return "[" + string.Join(", ", mItems) + "]";
		}

		private sealed class ListIterator : ISpcfIterator<T>
		{
			private readonly List<T> mItems;
			private int mNext;

			internal ListIterator(List<T> items)
			{
				mItems = items;
			}

			public bool HasNext()
			{
				return mNext < mItems.Count;
			}

			public T Next()
			{
				return mItems[mNext++];
			}
		}
	}

	[Serializable]
	public class SpcfArrayList<T> : SpcfList<T>, ISpcfDataList<T>
	{
		internal SpcfArrayList(int capacity)
			: base(capacity)
		{
		}

		public static SpcfArrayList<TItem> CreateInstance<TItem>(int capacity)
		{
			return new SpcfArrayList<TItem>(capacity);
		}
	}

	/// <summary>
	/// A map whose keys compare as their type does; a second Add of a key replaces its value.
	/// </summary>
	[Serializable]
	public abstract class SpcfMap<K, V>
	{
		private readonly Dictionary<K, V> mItems = new Dictionary<K, V>();

		public void Add(K key, V value)
		{
			mItems[key] = value;
		}

		public bool ContainsKey(K key)
		{
			return mItems.ContainsKey(key);
		}

		/// <summary>
		/// The value of the key, or the type's default when the key is absent.
		/// </summary>
		public V GetItem(K key)
		{
			V value;
			mItems.TryGetValue(key, out value);
			return value;
		}
	}

	[Serializable]
	public class SpcfHashMap<K, V> : SpcfMap<K, V>
	{
		public static SpcfHashMap<TKey, TValue> CreateInstance<TKey, TValue>()
		{
			return new SpcfHashMap<TKey, TValue>();
		}
	}
}

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection
{
	using Intuit.Spc.Foundations.Portability.Collections;

	public interface ISpcfDataList<T>
	{
		void Add(T item);

		bool Remove(T item);

		int Size { get; }

		ISpcfIterator<T> Iterator { get; }
	}

	public static class SpcfDataListFactory
	{
		/// <summary>
		/// An empty list of the element type; the type argument names it again for callers that
		/// need it at run time.
		/// </summary>
		public static ISpcfDataList<T> CreateInstance<T>(Type elementType)
		{
			return SpcfArrayList<T>.CreateInstance<T>(0);
		}
	}
}
