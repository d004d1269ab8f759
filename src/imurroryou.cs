/*
 * Each frame copies the text of the GameManager's CurrencyText into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class imurroryou : MonoBehaviour
{
    public GameManager gm;
    private void Start ()
    {
    }

    private void Update ()
    {
        GetComponent<Text> ().text = gm.CurrencyText.text;
    }
}
