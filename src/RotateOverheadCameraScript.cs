/*
 * Accepts a rotation angle from the UI but only writes it to the log.
 */
using UnityEngine;

public class RotateOverheadCameraScript : MonoBehaviour {

	public RotateOverheadCameraScript() {}

    public void RotateCamera(float f)
    {
        Debug.Log("RotateCameraButtonScript.cs: I want to rotate by " + f + " degrees.");
    }
}
