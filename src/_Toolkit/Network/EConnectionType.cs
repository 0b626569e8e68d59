/*
 * Three connection kinds numbered 0 to 2; HTTP is the default.
 */
namespace _Toolkit.Network
{
    public enum EConnectionType
    {
        HTTP,
        REST,
        OAUTH
    }
}
