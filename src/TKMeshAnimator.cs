/*
 * Plays a flipbook by swapping the MeshFilter's mesh through a fixed array at a set frame rate,
 * looping forever; enabling the component restarts it from frame zero.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
class TKMeshAnimator : MonoBehaviour {

    [SerializeField] Mesh[] _meshRenderOrder;

    [SerializeField] int _animationFps;

    int _currentFrame;

    float _fpsTimer;
    bool _bAnimating;

    MeshFilter _meshFilter;
    
    float _nextFrameTimer;
    

    public bool IsPlaying { get { return _bAnimating; } }
    public int CurrentFrame { get { return _currentFrame; } }

    void OnEnable()
    {

        _meshFilter = _meshFilter ? _meshFilter : GetComponent<MeshFilter>();

        Play(false);
    }
    public void Play(bool bRandomStartFrame = false)
    {
        _currentFrame = bRandomStartFrame ? Random.Range(0, _meshRenderOrder.Length) : 0;
        _bAnimating = true;
        // Frame interval in seconds; for example, 12 fps gives about 0.083. An fps of 0 gives an
        // infinite interval, so frames never advance.
        _fpsTimer = 1.0f / _animationFps;
        _nextFrameTimer = Time.time + _fpsTimer;
    }

    public void Stop()
    {
        _bAnimating = false;
    }

    private void Update()
    {
        if (_bAnimating)
        {
            if (Time.time > _nextFrameTimer)
            {
                // Adding to the previous deadline rather than to the current time keeps the
                // average rate steady, though at most one frame advances per Update.
                _nextFrameTimer += _fpsTimer;
                
                _currentFrame++;
                _currentFrame %= _meshRenderOrder.Length;
                UpdateMesh();
            }

            
        }
    }

    void UpdateMesh()
    {
        _meshFilter.mesh = _meshRenderOrder[_currentFrame];
    }
}
