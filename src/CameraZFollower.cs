/*
 * Holds this object at the fixed z distance from the camera captured in Awake. xVariation, read as
 * a percentage, can also make x track the camera.
 */
using UnityEngine;

public class CameraZFollower : MonoBehaviour
{

	public Camera followCam;
	public float xVariation;

	private float defDistance;

	void Awake()
	{
		if (followCam == null)
		{
			followCam = Camera.main;
		}

		defDistance = transform.position.z - followCam.transform.position.z;
	}

	void Update()
	{
		Vector3 camPos = followCam.transform.position;
		Vector3 refPos = transform.position;
		refPos.z = camPos.z + defDistance;

		if (xVariation > 0f)
		{
			// With xVariation 20, x becomes 80% of the camera's x. At 0 or below, x is left
			// unchanged.
			refPos.x = camPos.x * (100f - xVariation)/100f;
		}

		transform.position = refPos;
	}
}
