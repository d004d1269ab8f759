/*
 * Screen flash: StartFade shows the Image on this object at full opacity, and Update fades it out
 * the way fadeStats does.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour
{
    public void StartFade()
    {
        Image im = GetComponent<Image>();
        im.enabled = true;
        Color color = im.color;
        color.a = 1;
        im.color = color;
    }

    private void Update()
    {
        Image im = GetComponent<Image>();
        if (im.color.a > 0)
        {
            Color color = im.color;
            color.a -= Time.deltaTime * 1.1f;
            im.color = color;
        }
    }
}
