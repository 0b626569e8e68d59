/*
 * An internal plain class whose only member is an empty constructor.
 */
using UnityEngine;

namespace _Toolkit.Utilities
{
    internal class SMTwitter
    {
        public SMTwitter()
        {            
        }
    }
}
