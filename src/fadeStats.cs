/*
 * Fades this Image's alpha out at 1.1 per second. After that, while sas is above zero, it resets
 * the Image to opaque white and decrements sas, so the fade repeats sas more times.
 */
using UnityEngine;
using UnityEngine.UI;

public class fadeStats : MonoBehaviour
{
    public int sas;
    private Image im;
    private void Start ()
    {
        im = GetComponent<Image> ();
    }

    private void Update ()
    {
        if (im.color.a > 0)
        {
            Color color = im.color;
            color.a -= Time.deltaTime * 1.1f;
            im.color = color;
        }
        else if (sas > 0)
        {
            im.color = new Color (1, 1, 1, 1);
            sas--;
        }
    }
}
