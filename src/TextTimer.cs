/*
 * Empty component: its Start and Update methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTimer : MonoBehaviour
{
    private void Start ()
    {
    }

    private void Update ()
    {
    }
}
