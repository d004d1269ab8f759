/*
 * Turns this object every frame to face the main camera.
 */
using UnityEngine;

public class lookatCam : MonoBehaviour
{
    private Transform cam;
    private void Start ()
    {
        cam = Camera.main.transform;
    }

    private void Update ()
    {
        transform.LookAt (cam);
    }
}
