using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;
    
    // Store currently active object index
    int m_CurrentActiveObject;

    void OnEnable()
    {
        // Needs a non-empty objects array; the label shows the name of the current entry.
        text.text = objects[m_CurrentActiveObject].name;
    }

    public void NextCamera()
    {
        // Wraps to the start. For example, with 3 objects index 2 goes back to 0.
        var newObjectToBeActivated = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        // Activate only the new object
        for (var i = 0; i < objects.Length; i++)
        {
            // Every other entry is switched off, so exactly one stays active even if several
            // started active.
            objects[i].SetActive(i == newObjectToBeActivated);
        }
        
        // Set new camera as active
        m_CurrentActiveObject = newObjectToBeActivated;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
