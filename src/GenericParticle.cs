using UnityEngine;
using System.Collections;

/// <summary>
/// A one-off particle effect: coloured, played once, then destroyed when it ends.
/// </summary>
public class GenericParticle : MonoBehaviour
{
	// How long the effect plays, in seconds
	public float EffectLength = 1.0f;

	private bool mStarted = false;

	public void SetColour(Color colour)
	{
		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (null != particles)
		{
			particles.startColor = colour;
		}
	}

	/// <summary>
	/// Plays the effect; the engine's own Start call after an earlier one does nothing.
	/// </summary>
	public void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			StartCoroutine(DoEffect());
		}
	}

	private IEnumerator DoEffect()
	{
		yield return new WaitForSeconds(EffectLength);
		Destroy(gameObject);
	}
}
