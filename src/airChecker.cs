/*
 * Keeps the PlayerController's inair flag in step with contact on layer 12: false while such a
 * collider stays in this trigger, true once one leaves.
 */
using UnityEngine;

public class airChecker : MonoBehaviour
{
    public PlayerController pl;
    private void Start ()
    {
        pl = GameObject.Find ("GameManager").GetComponent<PlayerController> ();
    }

    private void Update ()
    {
    }

    public void OnTriggerStay (Collider coll)
    {
        if (coll.gameObject.layer == 12)
        {
            pl.inair = false;
        }
    }

    private void OnTriggerExit (Collider col)
    {
        if (col.gameObject.layer == 12)
        {
            pl.inair = true;
        }
    }
}
