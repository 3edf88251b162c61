/*
 * Each time the object is enabled, its local scale is restored to the value captured in Awake.
 */
using UnityEngine;

public class Animal : MonoBehaviour
{
	private Vector3 defScale;

	void Awake()
	{
		defScale = transform.localScale;
	}

	void OnEnable()
	{
		transform.localScale = defScale;
	}
}
