/*
 * Each frame casts a ray one unit long along this object's forward axis, starting a quarter unit
 * ahead of it, and uses the hit to show or hide btnGrnd.
 */
using UnityEngine;
using UnityEngine.UI;


public class RayCastPlace : MonoBehaviour
{
    public GameObject btnGrnd;
    private void Start ()
    {
    }

    private void Update ()
    {
        Ray ray = new Ray (transform.position + transform.forward * 0.25f, transform.forward);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit, 1))
        {
            Debug.Log ("Shoot");
            Debug.DrawLine (ray.origin, hit.point, new Color (1, 0, 0), 0.1f);
            // The button shows only when the hit collider's tag is not the literal string "null"
            // and the player is a Bird; when the ray hits nothing, the button keeps its last
            // state.
            if (hit.collider.tag != "null" && PlayerController.Instance.playerType == PlayerType.Bird)
            {
                Debug.Log ("CanDamage");
                btnGrnd.SetActive (true);
            }
            else
            {
                btnGrnd.SetActive (false);
            }
        }
    }
}
