/*
 * Names the four dash effect directions: front, back, left and right.
 */
namespace Battle
{
    public enum DashEffectDirection
    {
        FRONT,
        BACK,
        LEFT,
        RIGHT,
    }
}
