/*
 * An internal Unity component whose only member is an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _Toolkit.UI
{
    internal class MenuController : MonoBehaviour
    {
        public MenuController()
        {            
        }
    }
}
