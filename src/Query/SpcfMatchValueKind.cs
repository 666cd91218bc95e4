/*
 * Nine match kinds; unlike the property kinds, Equal here is one.
 */
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query {
    public enum SpcfMatchValueKind {

        CaseInsensitiveLike = 0, Equal, GreaterThan, GreaterThanOrEqual, IdEqual, LessThan, LessThanOrEqual, Like, NotEqual
    }
}
