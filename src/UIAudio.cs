/*
 * Plays the UI move sound each frame while the mouse hovers, and the select sound on click.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour
{
    private void OnMouseOver()
    {
        BirdGameAudio.current.UIMove();
    }

    private void OnMouseDown()
    {
        BirdGameAudio.current.UISelect();
    }
}
