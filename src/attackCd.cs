/*
 * Empty component: its Start and Update methods do nothing.
 */
using UnityEngine;

public class attackCd : MonoBehaviour
{
    private void Start ()
    {
    }

    private void Update ()
    {
    }
}
