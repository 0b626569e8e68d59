using UnityEngine;

/// <summary>
/// Driftwood and the like that a wave carries: a shellfish it touches is lost.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public void CreateObstacle(OceanWave wave, Vector3 position)
    {
        transform.position = position;
        transform.SetParent(wave.transform, true);
    }
}
