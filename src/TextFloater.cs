/*
 * Shows a number as floating text that turns to face the game camera, rises, shrinks away and then
 * destroys its own object after three seconds.
 */
using System.Collections;
using _Toolkit.Utilities;
using TMPro;
using UnityEngine;

public class TextFloater : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _scoreLabel;

    public void SetupAndPlay(int value)
    {
        _scoreLabel.text = $"{value:n0}";
        StartCoroutine( RiseAndVanish() );
    }

    IEnumerator RiseAndVanish()
    {
        yield return null;
        transform.LookAt(GameCamera.Instance.transform);

        var upVector = transform.up;
        
        var start = transform.position;
        var end = transform.position + upVector * 1.5f;

        float timer = 0;
        
        while (timer < 3f)
        {
            // Doubling the timer maps the first half second onto the full 0 to 1 ease; from 2 to 3
            // seconds, timer minus 2 does the same for the shrink.
            if(timer < .5f)
                transform.position = Vector3.LerpUnclamped(start, end, Easing.Circular.Out(timer * 2f));
            
            if(timer > 2f)
                transform.localScale = Vector3.LerpUnclamped(Vector3.one, Vector3.zero, Easing.Bounce.Out(timer - 2f));
            
            
            timer += Time.deltaTime;
            yield return null;
        }
        
        Destroy(this.gameObject);
    }
    
}
