/*
 * An enum with no named members; a variable of it defaults to 0.
 */
namespace Domain
{
    public enum CurtainCtrl
    {
    }
}
