/*
 * Points its Canvas at Camera.main with a plane distance of 2, and reassigns the camera on every
 * enable.
 */
using UnityEngine;

public class UIScreenSpaceCamera : MonoBehaviour {

    Canvas canvas; 

	void Awake () {

        canvas = GetComponent<Canvas>();

        canvas.planeDistance = 2;
	}


    private void OnEnable()
    {
        canvas.worldCamera = Camera.main;
    }

    // Use this for initialization
    void Start () {

        canvas.worldCamera = Camera.main;

    }

}
