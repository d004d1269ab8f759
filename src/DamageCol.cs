/*
 * Applies collision damage to the PlayerController singleton. Hitting a CanDamage-tagged object
 * while airborne with runSpeed of at least 4 costs 5% of healthMax and pushes this body backward
 * with impulse 2. Entering an Auto-tagged trigger costs a flat 50 health and pushes with impulse
 * 3.
 */
using UnityEngine;

public class DamageCol : MonoBehaviour
{
    public Rigidbody rb;
    public float thrust;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision myCollision)
    {
        if (myCollision.gameObject.CompareTag("CanDamage"))
        {
            if (!PlayerController.Instance.isGround && PlayerController.Instance.runSpeed >= 4)
            {
                // For example, with healthMax 100 each qualifying hit removes 5 health.
                PlayerController.Instance.healthCurrent -= PlayerController.Instance.healthMax * 0.05f;
                rb.AddForce(-transform.forward * 2, ForceMode.Impulse);
            }
        }
    }

    void OnCollisionExit(Collision myCollision)
    {
        if (myCollision.gameObject.CompareTag("CanDamage"))
        {
            if (!PlayerController.Instance.isGround)
            {

            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Auto"))
        {
            PlayerController.Instance.healthCurrent -= 50;
            rb.AddForce(-transform.forward * 3, ForceMode.Impulse);
        }
    }
}
