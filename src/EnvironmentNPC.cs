/*
 * A scene NPC that plays a delayed appear effect and animation once, then can be sent a disappear
 * trigger or frozen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnvironmentNPC : GamePawn
{
	[SerializeField]
	private ParticleSystem _appearGfx;
	[SerializeField]
	private ParticleSystem _disappearGfx;

	private bool bDoneIntro;
	private ParticleSystem _spawnedAppearGfx;

	[Range(1,3)]
	public int ScoringGroup;

	void OnEnable()
	{
		_animator = _animator ? _animator : GetComponent<Animator>();
	}

	public void Appear(Vector3 pos)
	{
		if (bDoneIntro)
			return;

		StartCoroutine(CoAppear(pos));
	}

	private IEnumerator CoAppear(Vector3 pos)
	{
		// This is set before the random delay, so further Appear calls during the wait are
		// ignored.
		bDoneIntro = true;
		yield return new WaitForSeconds(Random.Range(0.1f, 2.6f));

		_spawnedAppearGfx = _appearGfx.TrySpawn(pos);
		_animator.speed = 1;

		_spawnedAppearGfx.transform.localScale = Vector3.one * 2;

		// StopIntro removes the spawned effect two seconds later, and the speed of 1 set above
		// undoes any earlier StopAnimation.
		Invoke("StopIntro", 2);

		SetAnimationTrigger("DoAppear");
	}

	public void Collected()
	{
		RemoveFromGame();
	}

	private void RemoveFromGame()
	{
		SetAnimationTrigger("DoDisappear");
	}

	public void StopIntro()
	{
		if (_spawnedAppearGfx)
			Destroy(_spawnedAppearGfx.gameObject);
	}

	public void StopAnimation()
	{
		_animator.speed = 0;
	}
}
