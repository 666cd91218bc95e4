/*
 * Six comparison kinds; Equal is zero, the others count up.
 */
namespace Intuit.Spc.Foundations.Subsystem.ClientUtil.Query {
    public enum SpcfMatchPropertyKind {

        Equal = 0, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual, NotEqual
    }
}
