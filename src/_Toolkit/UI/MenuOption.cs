/*
 * An internal plain class whose only member is an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _Toolkit.UI
{
    internal class MenuOption
    {
        public MenuOption()
        {            
        }
    }
}
