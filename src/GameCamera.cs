/*
 * Follows a tracked transform using a per-state config. FixedUpdate refreshes the target as the
 * tracked position plus offset. Update lerps the camera toward that target, clamps it inside
 * bounds, adds any decaying shake and can ease the look-at point toward the target. OnValidate
 * reruns these steps in edit mode so the framing can be previewed.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class GameCamera : MonoBehaviour
{
	public enum ECameraState
	{
		Running,
		Pecking,
		Feeding,
		Panicked
	}

	/// <summary>
	/// Set on enable, so the most recently enabled camera is the one reached through it.
	/// </summary>
	public static GameCamera Instance;

	[System.Serializable]
	private class CameraConfig
	{
		public Vector3 CameraOffset;
		[Range(1, 10)]
		public float CameraSpeed = 1;

		public bool RotateTowardsPlayer;
		[Range(1, 10)]
		public float CameraRotationSpeed = 1;

		public Vector3 RotationOffset;
	}

	[Header("Editor")]
	[SerializeField]
	private bool _simulateInEditor;
	[SerializeField]
	private ECameraState EditorCameraState;

	[Header("Tracking")]
	[SerializeField]
	private Transform _trackingTarget;
	private Vector3 _lookatTransform;
	private Transform _myTransform;
	private Vector3 _targetPosition;

	private CameraConfig _activeCameraConfig;

	[Header("Camera Configs")]
	[SerializeField]
	private CameraConfig PeckingCameraConfig;
	[SerializeField]
	private CameraConfig RunningCameraConfig;
	[SerializeField]
	private CameraConfig FeedingCameraConfig;
	[SerializeField]
	private CameraConfig PanickedCameraConfig;

	[SerializeField]
	private Vector3 _minimumBounds;
	[SerializeField]
	private Vector3 _maximumBounds;

	/// <summary>
	/// Shake radius in world units. It is multiplied by _cameraShakeDecay each frame and zeroed
	/// once it reaches 0.1 or less.
	/// </summary>
	private float _cameraShakeStrength;
	private float _cameraShakeDecay;

	void OnEnable()
	{
		_myTransform = transform;

		SetCameraConfig(ECameraState.Running);

        Instance = this;
    }

	public void SetCameraConfig(ECameraState state)
	{
		switch(state)
		{
			case ECameraState.Running:
			{
				_activeCameraConfig = RunningCameraConfig;
				break;
			}
			case ECameraState.Pecking:
			{
				_activeCameraConfig = PeckingCameraConfig;
				break;
			}
			case ECameraState.Panicked:
			{
				_activeCameraConfig = PanickedCameraConfig;
				break;
			}
			case ECameraState.Feeding:
			{
				_activeCameraConfig = FeedingCameraConfig;
				break;
			}
		}
	}

	private void OnValidate()
	{
		if (gameObject.activeInHierarchy && !Application.isPlaying)
		{
			if (_simulateInEditor)
			{
				SetCameraConfig(EditorCameraState);
				_myTransform = _myTransform ? _myTransform : transform;
				UpdateTracking();
				LerpPositionAndRotation();
			}
		}
	}

	void FixedUpdate()
	{
		UpdateTracking();
	}

	private void UpdateTracking()
	{
		// With no target, _targetPosition keeps its last value and the camera keeps easing toward
		// it.
		if (_trackingTarget != null)
		{
			_targetPosition = _trackingTarget.position;
			_targetPosition += _activeCameraConfig.CameraOffset;
		}
	}

	public void ApplyScreenShake(float strength, float decay = 0.8f)
	{
		_cameraShakeStrength = strength;
		_cameraShakeDecay = decay;
	}

	public void KillScreenShake()
	{
		// Leaves one last 0.1 jitter, after which the decay drops it below the threshold and it is
		// zeroed.
		_cameraShakeStrength = 0.1f;
	}

	private void Clamp()
	{
		Vector3 pos = _myTransform.position;

		pos.x = Mathf.Clamp(pos.x, _minimumBounds.x, _maximumBounds.x);
		pos.y = Mathf.Clamp(pos.y, _minimumBounds.y, _maximumBounds.y);
		pos.z = Mathf.Clamp(pos.z, _minimumBounds.z, _maximumBounds.z);

		_myTransform.position = pos;
	}

	private void LerpPositionAndRotation()
	{
		// The Lerp factor scales with frame time and speed; at 60 fps and speed 3 the camera
		// covers about 5% of the gap each frame.
		_myTransform.position = Vector3.Lerp(_myTransform.position, _targetPosition, Time.deltaTime * _activeCameraConfig.CameraSpeed);

		// Clamping comes before the shake, so the shake can push the camera outside the bounds by
		// up to its strength.
		Clamp();

		if (_cameraShakeStrength > 0)
		{
			_myTransform.position += Random.onUnitSphere * _cameraShakeStrength;
			// With strength 1 and decay 0.8, 0.8^11 is about 0.086, so the shake jitters for
			// eleven frames before it is zeroed.
			_cameraShakeStrength *= _cameraShakeDecay;

			if (_cameraShakeStrength <= 0.1f)
				_cameraShakeStrength = 0;
		}

		if (_activeCameraConfig.RotateTowardsPlayer)
		{
			// Needs _trackingTarget to be set whenever the active config rotates toward the
			// player.
			_lookatTransform = Vector3.Lerp(_lookatTransform, _trackingTarget.position, Time.deltaTime * _activeCameraConfig.CameraRotationSpeed);
			_myTransform.LookAt(_lookatTransform);
		}
	}

	void Update()
	{
		LerpPositionAndRotation();
	}
}
