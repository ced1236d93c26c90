using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled particle effect: coloured, played, then handed back to its pool when it ends.
/// </summary>
public class ObjectPoolParticle : MonoBehaviour
{
	// How long the effect plays, in seconds
	public float EffectLength = 1.0f;

	public void SetColour(Color colour)
	{
		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (null != particles)
		{
			particles.startColor = colour;
		}
	}

	public void StartEffect()
	{
		StartCoroutine(DoEffect());
	}

	private IEnumerator DoEffect()
	{
		yield return new WaitForSeconds(EffectLength);
		POOLBOY.RETURN(gameObject);
	}
}
