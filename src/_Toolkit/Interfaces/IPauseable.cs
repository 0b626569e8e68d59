/*
 * Internal contract setting an implementer's paused state through one boolean argument.
 */
namespace _Toolkit.Interfaces
{
    internal interface IPauseable
    {
        void Pause( bool bPauseStatus );
    }
}
