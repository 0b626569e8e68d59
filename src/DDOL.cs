/*
 * Keeps its GameObject alive across scene loads once Start runs.
 */
using UnityEngine;
public class DDOL : MonoBehaviour
{
    void Start()
    {
		DontDestroyOnLoad(gameObject);
    }
}
