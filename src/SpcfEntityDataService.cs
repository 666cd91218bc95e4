using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Exception;

namespace Intuit.Spc.Foundations.Subsystem.ClientUtil {
    /**
	* Service utilities regarding Entity data management.
	*/

    public sealed class SpcfEntityDataService {

        /**
         * Copies data from an Entity into the Remote DTO. Only the customization and dynamic data that have been
         * explicitly set are copied over, so as to preserve the semantics of frameworkProvidedValue's which are supported by
         * many subsystem implementations.
         * @param entity The source of data
         * @param entityData A Data Transfer Object for transport over a wire protocol
         */
        public static void CopyToEntityData(
            SpcfEntity entity,
            SpcfEntityData entityData)
        {
            // Both arguments are checked before any field is read, so a null fails here rather
            // than partway through the copy with the DTO half written.
            SpcfParamValidator.CheckIsNotNull(entity, "entity", 0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
            SpcfParamValidator.CheckIsNotNull(entityData, "entityData", 0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);

            SpcfEntityInfo entityInfo = entity.EntityInfo;
            // The cast assumes the instance definition is always an SpcfAbstractEntityType; any
            // other definition throws an InvalidCastException before anything is copied.
            SpcfAbstractEntityType entityType = (SpcfAbstractEntityType) (entityInfo.InstanceDefinition);

            // Id and version are always copied so CopyToEntity can compare versions when the DTO
            // comes back.
            entityData.Id = entity.Id;
            entityData.Version = entity.Version;

            // In remote object, type string is only set if it is a dynamically specialized type
            if (entity.EntityInfo.HasDynamicSpecialization()) {
                entityData.TypeString = entityType.TypeString;
            }

            SpcfMap<string, object> customFieldMap = null;
            SpcfMap<string, object> dynamicPropMap = null;
            // The closure is walked so that inherited dynamic properties are copied as well as the
            // ones declared on this type.
            for (ISpcfIterator<SpcfDynamicPropertyDefinition> iter = entityType.DynamicPropertyDefinitionsClosure.Iterator; iter.HasNext(); ) {
                SpcfDynamicPropertyDefinition dynamicPropDef = iter.Next();
                if (dynamicPropDef.IsRelation()) {
                    // Do not care about relations between entities in DTO
                    continue;
                }

                // This differs from SpcfEntitymapper.CopyToDatabaseRow in that we set null key values
                // because it may make it distinguishable between framework provided values and
                // not provided values (which are both null in the entity).
                if (!entityInfo.IsPropertySet(dynamicPropDef, SpcfEntityEnumerations.SpcfPropertySetTrackingMode.BestEffort)) {
                    // An unset property leaves no key at all, while a property that was set to
                    // null gets a key with a null value; the receiver can tell the two apart only
                    // by this difference.
                    continue;
                }

                string propName = dynamicPropDef.Name;
                if (dynamicPropDef.DefiningEntityType.IsCustomization()) {
                    if (customFieldMap == null) {
                        // The maps are created lazily, so a record with no set custom fields
                        // leaves the DTO's custom field map unset rather than empty.
                        customFieldMap = SpcfHashMap<object, object>.CreateInstance<string, object>();
                    }
                    // Properties declared by a customization type go to the custom field map; all
                    // others go to the dynamic property map.
                    customFieldMap.Add(propName, entity.GetCustomField(propName));
                } else {
                    if (dynamicPropMap == null) {
                        dynamicPropMap = SpcfHashMap<object, object>.CreateInstance<string, object>();
                    }
                    dynamicPropMap.Add(propName, entity.GetDynamicProperty(propName));
                }
            }

            if (customFieldMap != null) {
                entityData.DoSetCustomFields(customFieldMap);
            }

            if (dynamicPropMap != null) {
                entityData.DoSetDynamicProperties(dynamicPropMap);
            }
        }

        /**
         * Coerces the value of a dynamic property to a compatible format, as switching between a remote object and the database, the data types may not match 
         * exactly. What this does is handle the conversion from one compatible type to another one.
         */
        private static object Coerce(object dynamicValue, SpcfDynamicPropertyDefinition dynamicPropertyDefinition) {
            // Only int and double inputs are converted; any other value, including null, is
            // returned unchanged. An int sent to a long property, for example, comes back as a
            // long.
            if (dynamicValue is int)
            {
                if (dynamicPropertyDefinition.ActualType == typeof(long))
                {
                    // The int is formatted and parsed back, so 42 becomes "42" and then 42L.
                    return System.Convert.ToInt64(dynamicValue.ToString());
                }
                if (dynamicPropertyDefinition.ActualType == typeof(double))
                {
                    return System.Convert.ToDouble(dynamicValue.ToString());
                }
                if (dynamicPropertyDefinition.ActualType == typeof(SpcfDecimal))
                {
                    // The definition's scale is applied, so 5 with a scale of 2 becomes 5.00.
                    return SpcfDecimal.CreateInstance((int) dynamicValue).SetScale(dynamicPropertyDefinition.Scale);
                }
            }
            else if (dynamicValue is double)
            {
                if (dynamicPropertyDefinition.ActualType == typeof(long))
                {
                    // Convert.ToInt64 rounds to the nearest integer with ties to even rather than
                    // truncating: 2.5 becomes 2, 3.5 becomes 4. It throws OverflowException when
                    // the value is outside the long range.
                    return System.Convert.ToInt64((double)dynamicValue);
                }
                if (dynamicPropertyDefinition.ActualType == typeof(SpcfDecimal))
                {
                    return SpcfDecimal.CreateInstance((double)dynamicValue).SetScale(dynamicPropertyDefinition.Scale);
                }
            }

            return dynamicValue;
       }

        /**
         * Copies data from an EntityData into an Entity object. Only the dynamic data and customization data
         * that have been explicitly set are copied over, so as to preserve the semantics of
         * frameworkProvidedValue's which are supported by many subsystem implementations.
         * @param entityData A Data Transfer Object for transport over a wire protocol.
         * @param entity The target of data.
         */
        public static void CopyToEntity(
            SpcfEntityData entityData,
            SpcfEntity entity)
        {
            SpcfParamValidator.CheckIsNotNull(entityData, "entityData", 0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
            SpcfParamValidator.CheckIsNotNull(entity, "entity", 0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);

            SpcfEntityInfo entityInfo = entity.EntityInfo;
            SpcfAbstractEntityType entityType = (SpcfAbstractEntityType)(entityInfo.InstanceDefinition);

            // A new entity takes a temporary id from the DTO. A persisted entity keeps its own id,
            // but only after the DTO's version has been checked against it.
            if (entityInfo.IsNew()) {
                // for unsaved entities, we assign the temporary if the remote entity has an id
                if (entityData.Id != null) {
                    EntityHelper.SetTempId(entity, entityData.Id.ToString());
                }

            } else {
                // fail if version of remote entity data instance is not equal to version of entity
                // and remote entity data instance represents a persistent entity.
                if (entity.Version != entityData.Version) {
                    // Throwing before any field is written leaves the entity untouched when the
                    // versions differ.
                    throw new SpcfStaleStateException("Cannot copy Entity Data to Entity because versions do not match");
                }

                // do not copy over id since assume subsequent updates are going to be performed against
                // the persistent entity and thus we want to prevent inconsistent state
            }

            // copy customization values from remote object to entity
            SpcfMap<string, object> customFieldMap = entityData.DoGetCustomFields();
            // A null map means no custom fields were sent, so the entity's existing custom values
            // are left as they are.
            if (customFieldMap != null) {
                for (ISpcfIterator<SpcfDynamicPropertyDefinition> iter = entityType.DynamicPropertyDefinitionsClosure.Iterator; iter.HasNext(); ) {
                    SpcfDynamicPropertyDefinition dynamicPropDef = iter.Next();
                    if (dynamicPropDef.IsRelation()) {
                        // Do not care about relations between entities in DTO
                        continue;
                    }

                    string propName = dynamicPropDef.Name;
                    // Only keys present in the map are applied, and only if they name a
                    // non-relation property of the type closure; any other keys are ignored.
                    if (customFieldMap.ContainsKey(propName)) {
                        // set value even if null
                        entity.SetProperty(dynamicPropDef, Coerce(customFieldMap.GetItem(propName), dynamicPropDef));
                    }
                }
            }

            // copy dynamic property values from remote object to entity
            SpcfMap<string, object> dynamicPropMap = entityData.DoGetDynamicProperties();
            // Dynamic properties are applied after custom fields. If both maps hold the same name,
            // the dynamic property value is the one that remains.
            if (dynamicPropMap != null) {
                for (ISpcfIterator<SpcfDynamicPropertyDefinition> iter = entityType.DynamicPropertyDefinitionsClosure.Iterator; iter.HasNext(); ) {
                    SpcfDynamicPropertyDefinition dynamicPropDef = iter.Next();
                    if (dynamicPropDef.IsRelation()) {
                        // Do not care about relations between entities in DTO
                        continue;
                    }

                    string propName = dynamicPropDef.Name;
                    if (dynamicPropMap.ContainsKey(propName)) {
                        // set value even if null
                        entity.SetProperty(dynamicPropDef, Coerce(dynamicPropMap.GetItem(propName), dynamicPropDef));
                    }
                }
            }
           }

        /// <summary>
        /// The private constructor blocks instantiation, since the class holds only static members.
        /// </summary>
        private SpcfEntityDataService() {
        }
    }

}
