/*
 * Reports the object's current local scale, read fresh on every call.
 */
using UnityEngine;

public class DesiredOutlineDimensions : MonoBehaviour
{

	Vector3 dimensions;

	public Vector3 GetDimensions()
	{
		dimensions = transform.localScale;
		return dimensions;
	}
}
