/*
 * Waits 3 seconds, slides upward 230 local units per second, then destroys itself after 5 seconds,
 * optionally along with its parent.
 */
using UnityEngine;

public class TutorSc : MonoBehaviour
{
    float t;
    public bool iMustKillMyParent = false;
    void Update()
    {
        t += Time.deltaTime * 2;
        if (t > 6)
        {
            transform.localPosition += new Vector3(0, 230 * Time.deltaTime, 0);
        }
        if (t > 10)
        {
            if (iMustKillMyParent)
            {
                Destroy(transform.parent.gameObject);
            }
            Destroy(gameObject);
        }
    }
}
