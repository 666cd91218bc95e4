// Stand-in for the framework's entity types (not the real framework). Static types are CLR
// classes registered here; dynamic types are made at run time in model "default", version 1, and
// are found once the repository has saved them. A type's closures hold its own definitions, then
// those of the type it specializes, extends or customizes, up to SpcfEntity.
using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Entity
{
	public abstract class SpcfAbstractEntityType : SpcfEntity
	{
		internal static readonly Dictionary<Type, SpcfEntityType> sEntityTypes = CreateRegistry();

		internal readonly List<SpcfPropertyDefinition> mPropertyDefinitions = new List<SpcfPropertyDefinition>();

		/// <summary>
		/// SpcfEntity is registered from the start: it allows dynamic specialization and has the
		/// property Id.
		/// </summary>
		private static Dictionary<Type, SpcfEntityType> CreateRegistry()
		{
			SpcfEntityType root = new SpcfEntityType(typeof(SpcfEntity));
			root.AllowDynamicSpecialization = true;
			root.AddPropertyDefinition(new SpcfPropertyDefinition("Id", "UniqueId"));
			Dictionary<Type, SpcfEntityType> registry = new Dictionary<Type, SpcfEntityType>();
			registry.Add(typeof(SpcfEntity), root);
			return registry;
		}

		public abstract string TypeString { get; }

		public bool AllowSpecialization { get; set; }

		public bool AllowDynamicSpecialization { get; set; }

		public bool AllowExtension { get; set; }

		public bool AllowCustomization { get; set; }

		public bool AllowsDynamicSpecialization()
		{
			return AllowDynamicSpecialization;
		}

		public virtual string SpecializesTypeString
		{
			get
			{
				return null;
			}
		}

		public virtual bool IsDynamic()
		{
			return false;
		}

		public virtual bool IsCustomization()
		{
			return false;
		}

		/// <summary>
		/// The type this one specializes, extends or customizes; null for SpcfEntity.
		/// </summary>
		internal abstract SpcfAbstractEntityType ParentType { get; }

		internal override string DisplayName
		{
			get
			{
				return TypeString;
			}
		}

		public SpcfList<SpcfPropertyDefinition> PropertyDefinitionsClosure
		{
			get
			{
				SpcfList<SpcfPropertyDefinition> closure = SpcfArrayList<object>.CreateInstance<SpcfPropertyDefinition>(0);
				for (SpcfAbstractEntityType type = this; type != null; type = type.ParentType)
				{
					type.mPropertyDefinitions.ForEach(closure.Add);
				}
				return closure;
			}
		}

		/// <summary>
		/// A static type on the way contributes the definitions of its saved customization,
		/// unless the walk began at a customization of that type.
		/// </summary>
		public SpcfList<SpcfDynamicPropertyDefinition> DynamicPropertyDefinitionsClosure
		{
			get
			{
				SpcfList<SpcfDynamicPropertyDefinition> closure = SpcfArrayList<object>.CreateInstance<SpcfDynamicPropertyDefinition>(0);
				string customized = null;
				for (SpcfAbstractEntityType type = this; type != null; type = type.ParentType)
				{
					SpcfDynamicEntityType own = type as SpcfDynamicEntityType;
					if (own == null && type.TypeString != customized)
					{
						own = SpcfDynamicEntityType.FindSavedCustomization(type.TypeString);
					}
					else if (own != null && own.IsCustomization())
					{
						customized = own.CustomizesTypeString;
					}
					if (own != null)
					{
						own.mDynamicDefinitions.ForEach(closure.Add);
					}
				}
				return closure;
			}
		}

		/// <summary>
		/// The definition of that name in either closure, or null.
		/// </summary>
		public SpcfAbstractPropertyDefinition FindPropertyDefinitionInClosure(string name)
		{
			SpcfAbstractPropertyDefinition found = Find(PropertyDefinitionsClosure.Iterator, name);
			return found ?? Find(DynamicPropertyDefinitionsClosure.Iterator, name);
		}

		private static SpcfAbstractPropertyDefinition Find<T>(ISpcfIterator<T> definitions, string name) where T : SpcfAbstractPropertyDefinition
		{
			while (definitions.HasNext())
			{
				T definition = definitions.Next();
				if (definition.Name == name)
				{
					return definition;
				}
			}
			return null;
		}

		/// <summary>
		/// The registered static type of the class, or null.
		/// </summary>
		public static SpcfEntityType GetEntityType(Type entityClass)
		{
			SpcfEntityType entityType = null;
			if (entityClass != null)
			{
				sEntityTypes.TryGetValue(entityClass, out entityType);
			}
			return entityType;
		}

		public static SpcfDynamicEntityType GetDynamicEntityType(string name)
		{
			return GetDynamicEntityType(name, SpcfDynamicEntityType.RuntimeModelName, SpcfDynamicEntityType.RuntimeModelVersion);
		}

		/// <summary>
		/// The saved dynamic type of that name, model and version, or null.
		/// </summary>
		public static SpcfDynamicEntityType GetDynamicEntityType(string name, string modelName, int modelVersion)
		{
			foreach (SpcfEntity saved in SpcfInMemoryRepository.Saved)
			{
				SpcfDynamicEntityType type = saved as SpcfDynamicEntityType;
				if (type != null && type.Name == name && type.ModelName == modelName && type.ModelVersion == modelVersion)
				{
					return type;
				}
			}
			return null;
		}

		/// <summary>
		/// A working copy of the saved dynamic type: changing it changes nothing saved until the
		/// copy itself is saved.
		/// </summary>
		public static SpcfDynamicEntityType GetDynamicEntityTypeForUpdate(SpcfUniqueId id)
		{
			foreach (SpcfEntity saved in SpcfInMemoryRepository.Saved)
			{
				if (saved is SpcfDynamicEntityType && saved.Id.Equals(id))
				{
					return ((SpcfDynamicEntityType)saved).CopyForUpdate();
				}
			}
			return null;
		}

		internal static SpcfAbstractEntityType FindByTypeString(string typeString)
		{
			if (typeString == null)
			{
				return null;
			}
			if (SpcfEntityNamesAndTypes.IsDynamicTypeString(typeString))
			{
				return GetDynamicEntityType(SpcfEntityNamesAndTypes.GetSimpleTypeNameFromTypeString(typeString), SpcfEntityNamesAndTypes.GetSimpleModelNameFromTypeString(typeString), SpcfEntityNamesAndTypes.GetModelVersionFromTypeString(typeString));
			}
			try
			{
				return GetEntityType(SpcfEntityNamesAndTypes.GetTypeFromTypeString(typeString, false));
			}
			catch (SpcfClassNotFoundException)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// A static type: a CLR class deriving from SpcfEntity, named by its full name.
	/// </summary>
	public class SpcfEntityType : SpcfAbstractEntityType
	{
		private readonly Type mEntityClass;

		public SpcfEntityType(Type entityClass)
		{
			mEntityClass = entityClass;
		}

		public override string TypeString
		{
			get
			{
				return mEntityClass.FullName;
			}
		}

		/// <summary>
		/// The type string of the CLR base class, when that class is registered.
		/// </summary>
		public string ExtendsTypeString
		{
			get
			{
				SpcfAbstractEntityType parent = ParentType;
				return parent == null ? null : parent.TypeString;
			}
		}

		public string ModelAlias { get; set; }

		internal override SpcfAbstractEntityType ParentType
		{
			get
			{
				return GetEntityType(mEntityClass.BaseType);
			}
		}

		public void AddPropertyDefinition(SpcfPropertyDefinition definition)
		{
			definition.DefiningEntityType = this;
			mPropertyDefinitions.Add(definition);
		}

		/// <summary>
		/// Makes the type what GetEntityType finds for its class.
		/// </summary>
		public void Register()
		{
			sEntityTypes[mEntityClass] = this;
		}
	}

	public class SpcfDynamicEntityType : SpcfAbstractEntityType
	{
		internal const string RuntimeModelName = "default";
		internal const int RuntimeModelVersion = 1;

		private readonly string mName;
		private readonly string mSpecializesTypeString;
		private string mCustomizesTypeString;
		internal List<SpcfDynamicPropertyDefinition> mDynamicDefinitions = new List<SpcfDynamicPropertyDefinition>();

		public SpcfDynamicEntityType(string name, SpcfAbstractEntityType specializedType, bool allowDynamicSpecialization)
		{
			mName = name;
			mSpecializesTypeString = specializedType == null ? null : specializedType.TypeString;
			AllowDynamicSpecialization = allowDynamicSpecialization;
		}

		/// <summary>
		/// A working copy of the type's saved customization, else a new one named by the type
		/// string; null when the type does not allow customization.
		/// </summary>
		public static SpcfDynamicEntityType Customize(SpcfEntityType entityType)
		{
			if (!entityType.AllowCustomization)
			{
				return null;
			}
			SpcfDynamicEntityType saved = FindSavedCustomization(entityType.TypeString);
			if (saved != null)
			{
				return saved.CopyForUpdate();
			}
			SpcfDynamicEntityType customization = new SpcfDynamicEntityType(entityType.TypeString, null, false);
			customization.mCustomizesTypeString = entityType.TypeString;
			return customization;
		}

		internal static SpcfDynamicEntityType FindSavedCustomization(string typeString)
		{
			foreach (SpcfEntity saved in SpcfInMemoryRepository.Saved)
			{
				SpcfDynamicEntityType type = saved as SpcfDynamicEntityType;
				if (type != null && type.CustomizesTypeString == typeString)
				{
					return type;
				}
			}
			return null;
		}

		public string Name
		{
			get
			{
				return mName;
			}
		}

		public string ModelName
		{
			get
			{
				return RuntimeModelName;
			}
		}

		public int ModelVersion
		{
			get
			{
				return RuntimeModelVersion;
			}
		}

		public string CustomizesTypeString
		{
			get
			{
				return mCustomizesTypeString;
			}
		}

		public override string SpecializesTypeString
		{
			get
			{
				return mSpecializesTypeString;
			}
		}

		public override string TypeString
		{
			get
			{
				return SpcfEntityNamesAndTypes.CreateFullDynamicTypeName(mName, ModelName, ModelVersion);
			}
		}

		public override bool IsDynamic()
		{
			return true;
		}

		public override bool IsCustomization()
		{
			return mCustomizesTypeString != null;
		}

		/// <summary>
		/// True for types of the run-time model, the only ones that may change at run time.
		/// </summary>
		public bool IsRealmScoped()
		{
			return ModelName == RuntimeModelName && ModelVersion == RuntimeModelVersion;
		}

		internal override SpcfAbstractEntityType ParentType
		{
			get
			{
				return FindByTypeString(mCustomizesTypeString ?? mSpecializesTypeString);
			}
		}

		/// <summary>
		/// The type's own persistent definitions.
		/// </summary>
		public ISpcfIterator<SpcfDynamicPropertyDefinition> PersistentDynamicPropertyDefinitionsIterator
		{
			get
			{
				SpcfList<SpcfDynamicPropertyDefinition> persistent = SpcfArrayList<object>.CreateInstance<SpcfDynamicPropertyDefinition>(0);
				mDynamicDefinitions.FindAll(definition => definition.Persistent).ForEach(persistent.Add);
				return persistent.Iterator;
			}
		}

		public void Add(SpcfDynamicPropertyDefinition definition)
		{
			definition.DefiningEntityType = this;
			mDynamicDefinitions.Add(definition);
		}

		internal void RemovePersistentDefinitions()
		{
			mDynamicDefinitions.RemoveAll(definition => definition.Persistent);
		}

		/// <summary>
		/// Gives each definition without a dynamic position the next free one.
		/// </summary>
		internal void AssignDynamicPositions()
		{
			int next = 0;
			mDynamicDefinitions.ForEach(definition => next = Math.Max(next, definition.DynamicPosition + 1));
			mDynamicDefinitions.FindAll(definition => definition.DynamicPosition < 0).ForEach(definition => definition.DynamicPosition = next++);
		}

		internal SpcfDynamicEntityType CopyForUpdate()
		{
			SpcfDynamicEntityType copy = (SpcfDynamicEntityType)MemberwiseClone();
			copy.mDynamicDefinitions = new List<SpcfDynamicPropertyDefinition>(mDynamicDefinitions);
			return copy;
		}
	}
}
