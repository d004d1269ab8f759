/*
 * Each frame follows the parent's x and z position while keeping its own height.
 */
using UnityEngine;

public class iAmYourMarck : MonoBehaviour
{
    Transform pl;
    private void Start ()
    {
        pl = transform.parent;
    }

    private void Update ()
    {
        transform.position = new Vector3 (pl.position.x, transform.position.y, pl.position.z);
    }
}
