/*
 * Draws a radar that turns with the player's yaw and marks each animal from
 * PlayerController.animals. Marker i follows animal i, so animals beyond the marker count are not
 * shown. Every marker is made transparent each frame, then coloured only if its animal exists and
 * is within range.
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
    public GameObject[] gr;

    Transform pltr;
    PlayerController plc;
    const float MAXR = 150;
    Color calpha;
    float x, y, a;

    void Awake()
    {
        calpha = new Color(1, 1, 1, 0);
        pltr = GameObject.Find("Player").transform;
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
    }

    void Update()
    {
        a = pltr.rotation.eulerAngles.y;
        transform.rotation = Quaternion.Euler(0, 0, a);

        for (int i = 0; i < gr.Length; i++)
        {
            gr[i].GetComponent<Image>().color = calpha;
        }

        // Markers keep their last position when hidden; only the colour hides them.
        for (int i = 0; i < plc.animals.Length; i++)
        {
            if(plc.animals[i] != null)
            {
                if (i < gr.Length)
                {
                    Vector3 vec = plc.animals[i].transform.position - pltr.position;
                    if (vec.sqrMagnitude < 4950)
                    {
                        // The range, about 70 m (4950 is 70.4 squared), spans MAXR from the centre.
                        x = vec.x * MAXR / 70;
                        // An animal 35 units east sits at x = 35 × 150 / 70 = 75. The offsets are
                        // in world axes, and the rotation of the radar itself accounts for the
                        // player's heading.
                        y = vec.z * MAXR / 70;
                        gr[i].transform.localPosition = new Vector3(x, y, 0);
                        // Aggressive bots show red, other bots yellow, and animals without a
                        // BotController green.
                        if (plc.animals[i].GetComponent<BotController>() != null)
                        {
                            if (plc.animals[i].GetComponent<BotController>().agressive == true)
                            {
                                gr[i].GetComponent<Image>().color = Color.red;
                            }
                            else
                            {
                                gr[i].GetComponent<Image>().color = Color.yellow;
                            }
                        }
                        else
                        {
                            gr[i].GetComponent<Image>().color = Color.green;
                        }
                    }
                }
                a = pltr.rotation.eulerAngles.y;
            }
        }
    }
}
