/*
 * Deactivates its own object at start when the GameManager's GameMode is 0; Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class iDontNeed : MonoBehaviour
{
    public GameManager gm;
    private void Start ()
    {
        if (gm.playerInfo.GameMode == 0)
        {
            gameObject.SetActive (false);
        }
    }

    private void Update ()
    {
    }
}
