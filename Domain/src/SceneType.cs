/*
 * Two scene kinds, valued 0 and 1 in declaration order.
 */
namespace Domain
{
    public enum SceneType
    {
        点控,
        组控
    }
}
