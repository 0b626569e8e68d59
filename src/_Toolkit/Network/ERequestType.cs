/*
 * Four request methods numbered 0 to 3; Get is the default.
 */
namespace _Toolkit.Network
{
    public enum ERequestType
    {
        Get,
        Post,
        Put,
        Delete
    }
}
