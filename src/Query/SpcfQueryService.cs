namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{

using System;
using Intuit.Spc.Foundations;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query;
using ServerQuery = Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Query;

//*******
// Main entry point for copying server side Criteria to Dto Criteria.
// Due to the distribution model of SPC Criteria we do not implement 
// COPY classes to the Intuit.Spc.Foundations.Portability.Query object.
// Please contact core data framework team if you need it implemented.
//*******


public sealed class SpcfQueryService
{
    //********
    // Transforms SPC Criteria into a Dto Criteria.
    // Due to the distribution model of SPC Criteria we do not implement 
    // COPY methods to the Intuit.Spc.Foundations.Portability.Query object.
    // Please contact core data framework team if you need it.
    //********

    /// Convert Server Criteria to Client Criteria.
    public static SpcfCriteria CopyToCriteriaDto(ServerQuery.SpcfCriteria criteria) 
    {
        return SpcfQueryServerToDtoTransforms.CopyToCriteriaDto(criteria);
    }
    
    /// <summary>
    /// Converts client path DTOs back into server paths.
    /// </summary>
    public static SpcfList<ServerQuery.SpcfPath> CopyToServerPaths(ISpcfDataList<SpcfPath> pathDtos)
    {
        return SpcfQueryDtoToServerTransforms.CopyToServerPaths(pathDtos);
    }

    /// Convert Client Criteria to Server Criteria.
    public static SpcfEntityCriteria CopyToServerCriteria(String typeString, SpcfCriteria criteriaDto)
    {
        return SpcfQueryDtoToServerTransforms.CopyToServerCriteria(typeString, criteriaDto);
    }

    /// <summary>
    /// Private constructor; only static methods are exposed.
    /// </summary>
    private SpcfQueryService()
    {
    }
}

}
