/*
 * Shows a cooldown overlay on a button. SetTimer starts a countdown, and while it runs Update
 * shrinks this Image's fill and keeps the parent Button disabled. Afterwards the button is enabled
 * only while the player has at least energy.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnCd : MonoBehaviour
{
    public float timer;
    public float startTimer;
    public int water;
    public int energy;
    public PlayerController pl;
    public float CD_multiplier = 1;
    private void Start ()
    {
        pl = GameObject.Find ("GameManager").GetComponent<PlayerController> ();
    }

    private void Update ()
    {
        if (timer > 0)
        {
            GetComponent<Image> ().enabled = true;
            timer -= Time.deltaTime;
            transform.parent.GetComponent<Button> ().interactable = false;
        }
        else if (pl.energyCurrent >= energy)
        {
            transform.parent.GetComponent<Button> ().interactable = true;
        }
        else
        {
            transform.parent.GetComponent<Button> ().interactable = false;
        }
        // The fill is the fraction of time left: 1.5 of 3 seconds remaining shows half.
        GetComponent<Image> ().fillAmount = timer / startTimer;
    }

    public void SetTimer (int xTime)
    {
        // xTime 4 with CD_multiplier 0.5 gives a 2-second cooldown.
        startTimer = xTime * CD_multiplier;
        timer = startTimer;
    }
}
