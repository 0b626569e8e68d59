/*
 * Three collider shapes numbered 0 to 2; the default value is Box.
 */
namespace _Toolkit.Gameplay.Scene
{
    public enum EVolumeColliderType
    {
        Box,
        Sphere,
        Mesh
    }
}
