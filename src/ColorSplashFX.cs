using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colored splash particle effect from the pool.
/// </summary>
public class ColorSplashFX : MonoBehaviour{
	private ParticleSystem ps;

	void Awake()
	{
		ps = GetComponent<ParticleSystem>();
	}

	public void Init(Color splashColor)
    {
		ParticleSystem.MainModule mm = ps.main;
		mm.startColor = splashColor;
		ps.Play();
		StartCoroutine(AutoReturn());
    }

	/// <summary>
	/// Waits until all particles finish, then returns to the pool; Init starts it.
	/// </summary>
	IEnumerator AutoReturn()
	{
		while (ps.isPlaying)
		{
			yield return null;
		}

		ObjectPool.Instance.ReturnItemToPool(gameObject);
	}
}
