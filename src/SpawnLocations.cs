using Rewired.UI.ControlMapper;
using UnityEngine;

/// <summary>
/// Empty component; it adds no behaviour to its object.
/// </summary>
public class SpawnLocations : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
