/*
 * Sweeps the first blend shape weight of the attached skinned mesh between 0 and 100, one unit per
 * frame, back and forth.
 */
using UnityEngine;

public class BlendDebug : MonoBehaviour
{

    SkinnedMeshRenderer _renderer;
    int ticker = 0;
    int direction = 1;

    void Start()
    {
        _renderer = GetComponent<SkinnedMeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        ticker += direction;
        // Reversing at 100 and at 0 makes each full cycle take 200 frames.
        if(ticker == 100)
        {
            direction = -1;
        }
        if (ticker == 0)
        {
            direction = 1;
        }
        _renderer.SetBlendShapeWeight(0, ticker);
    }
}
