// Stand-in for the framework's entities and their in-memory repository (not the real framework).
// An entity keeps its set values by property name; the repository keeps saved entities by id,
// and the saved dynamic types among them are what the type lookups find.
using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Entity
{
	public class SpcfEntity
	{
		private readonly SpcfAbstractEntityType mInstanceType;
		private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
		private SpcfUniqueId mId;
		private long mVersion;
		private bool mNew = true;

		/// <summary>
		/// An instance of a CLR subclass, whose type is the one registered for its class.
		/// </summary>
		protected SpcfEntity()
		{
		}

		/// <summary>
		/// An instance of the given (dynamic) type.
		/// </summary>
		public SpcfEntity(SpcfAbstractEntityType instanceType)
		{
			mInstanceType = instanceType;
		}

		public SpcfUniqueId Id
		{
			get
			{
				return mId;
			}
			internal set
			{
				mId = value;
			}
		}

		public long Version
		{
			get
			{
				return mVersion;
			}
			internal set
			{
				mVersion = value;
			}
		}

		public SpcfEntityInfo EntityInfo
		{
			get
			{
				return new SpcfEntityInfo(this);
			}
		}

		internal SpcfAbstractEntityType InstanceType
		{
			get
			{
				return mInstanceType ?? SpcfAbstractEntityType.GetEntityType(GetType());
			}
		}

		internal bool New
		{
			get
			{
				return mNew;
			}
			set
			{
				mNew = value;
			}
		}

		internal virtual string DisplayName
		{
			get
			{
				SpcfAbstractEntityType type = InstanceType;
				return (type == null ? GetType().FullName : type.TypeString) + (mId == null ? "" : " " + mId);
			}
		}

		internal bool IsSet(string name)
		{
			return mValues.ContainsKey(name);
		}

		public object GetCustomField(string name)
		{
			return GetDynamicProperty(name);
		}

		public object GetDynamicProperty(string name)
		{
			object value;
			mValues.TryGetValue(name, out value);
			return value;
		}

		/// <summary>
		/// Stores the value as given, null included, and marks the property set.
		/// </summary>
		public void SetProperty(SpcfDynamicPropertyDefinition definition, object value)
		{
			mValues[definition.Name] = value;
		}
	}

	public sealed class SpcfEntityInfo
	{
		private readonly SpcfEntity mEntity;

		internal SpcfEntityInfo(SpcfEntity entity)
		{
			mEntity = entity;
		}

		public object InstanceDefinition
		{
			get
			{
				return mEntity.InstanceType;
			}
		}

		/// <summary>
		/// True until the repository saves the entity.
		/// </summary>
		public bool IsNew()
		{
			return mEntity.New;
		}

		/// <summary>
		/// True when the entity's type is a dynamic type that is no customization.
		/// </summary>
		public bool HasDynamicSpecialization()
		{
			SpcfAbstractEntityType type = mEntity.InstanceType;
			return type != null && type.IsDynamic() && !type.IsCustomization();
		}

		public bool IsPropertySet(SpcfAbstractPropertyDefinition definition, SpcfEntityEnumerations.SpcfPropertySetTrackingMode mode)
		{
			return mEntity.IsSet(definition.Name);
		}

		public string SafeDisplayName
		{
			get
			{
				return mEntity.DisplayName;
			}
		}
	}

	public static class SpcfEntityEnumerations
	{
		public enum SpcfPropertySetTrackingMode
		{
			BestEffort
		}
	}

	public static class EntityHelper
	{
		/// <summary>
		/// Gives a new entity a temporary id; it stays new.
		/// </summary>
		public static void SetTempId(SpcfEntity entity, string id)
		{
			entity.Id = SpcfUniqueId.CreateInstance(id);
		}

		/// <summary>
		/// Drops the type's own persistent property definitions.
		/// </summary>
		public static void ClearForUpdate(SpcfDynamicEntityType dynamicEntityType)
		{
			dynamicEntityType.RemovePersistentDefinitions();
		}

		public static void SetDynamicPosition(SpcfDynamicPropertyDefinition definition, int position)
		{
			definition.DynamicPosition = position;
		}
	}

	public interface ISpcfRepository
	{
		T Save<T>(T entity) where T : SpcfEntity;
	}

	/// <summary>
	/// Saves entities in memory: one with no id is inserted under a new id, one with an id
	/// replaces what is saved under it. Each save raises the version by one.
	/// </summary>
	internal sealed class SpcfInMemoryRepository : ISpcfRepository
	{
		private static readonly Dictionary<SpcfUniqueId, SpcfEntity> sSaved = new Dictionary<SpcfUniqueId, SpcfEntity>();

		internal static IEnumerable<SpcfEntity> Saved
		{
			get
			{
				return sSaved.Values;
			}
		}

		public T Save<T>(T entity) where T : SpcfEntity
		{
			if (entity.Id == null)
			{
				entity.Id = SpcfUniqueId.NewId();
			}
			SpcfDynamicEntityType dynamicEntityType = entity as SpcfDynamicEntityType;
			if (dynamicEntityType != null)
			{
				dynamicEntityType.AssignDynamicPositions();
			}
			entity.Version = entity.Version + 1;
			entity.New = false;
			sSaved[entity.Id] = entity;
			return entity;
		}
	}
}
