/*
 * Enum with no named members; a new variable of it holds 0.
 */
namespace Domain
{
    public enum PowerSupplyCtrl
    {
    }
}
