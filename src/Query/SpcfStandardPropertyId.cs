/*
 * Client DTO id for a standard property, adding nothing to its base.
 */
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query
{

public class SpcfStandardPropertyId :
    SpcfAbstractPropertyId
{

    public SpcfStandardPropertyId() : base()
    {
    }


}

}
