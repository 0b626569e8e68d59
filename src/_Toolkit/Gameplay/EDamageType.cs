/*
 * Six damage kinds numbered 0 to 5 in order, so the default is Normal.
 */
namespace _Toolkit.Gameplay
{
    public enum EDamageType
    {
        Normal,
        Fire,
        Ice,
        Water,
        Electric,
        Poison
    }
}
