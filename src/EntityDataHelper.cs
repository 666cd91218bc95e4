/*
 * Static helpers that first reject a null entity data object and then pass custom field and
 * dynamic property maps to or from its Do-prefixed methods. No state is held, so calls can happen
 * in any order.
 */
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil
{

using System;
using Intuit.Spc.Foundations;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;


public sealed class EntityDataHelper
{
    //********
    // Custom Fields
    //********

    // Sets Custom Fields.
    public static void SetCustomFields(SpcfEntityData entityData, SpcfMap<String, Object> customFields)
    {
        // Only entityData is checked here, and the map argument is passed on as given, so a null
        // customFields reaches DoSetCustomFields unchanged.
        SpcfParamValidator.CheckIsNotNull(entityData, "entityData",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
        entityData.DoSetCustomFields(customFields);
    }

    // Gets Custom Fields.
    public static SpcfMap<String, Object> GetCustomFields(SpcfEntityData entityData)
    {
        SpcfParamValidator.CheckIsNotNull(entityData, "entityData",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
        return entityData.DoGetCustomFields();
    }


    //********
    // Dynamic Properties
    //********

    /// Sets the Dynamic Properties.
    public static void SetDynamicProperties(SpcfEntityData entityData, SpcfMap<String, Object> dynamicProperties)
    {
        // As with custom fields, only the entity is validated and dynamicProperties is forwarded
        // without a check.
        SpcfParamValidator.CheckIsNotNull(entityData, "entityData",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
        entityData.DoSetDynamicProperties(dynamicProperties);
    }

    /// Gets the Dynamic Properties.
    public static SpcfMap<String, Object> GetDynamicProperties(SpcfEntityData entityData)
    {
        SpcfParamValidator.CheckIsNotNull(entityData, "entityData",
            0, 0, SpcfArchitectureModuleEnum.DataAccess.Id);
        return entityData.DoGetDynamicProperties();
    }


    /// <summary>
    /// The private constructor prevents instances, since every member is static.
    /// </summary>
    private EntityDataHelper()
    {
    }
}

}
