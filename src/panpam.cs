/*
 * Plays a random clip from nameAnim whenever none of the clips idle0, brrrr, kopito or idle is
 * playing.
 */
using UnityEngine;

public class panpam : MonoBehaviour
{

    Animation anim;

    public string[] nameAnim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        // nameAnim needs at least one name; the integer Random.Range excludes its upper bound, so
        // any index from 0 to Length - 1 can be picked.
        if (!anim.IsPlaying("idle0") && !anim.IsPlaying("brrrr") && !anim.IsPlaying("kopito") && !anim.IsPlaying("idle"))
        {
            anim.CrossFade(nameAnim[Random.Range(0, nameAnim.Length)]);
        }
    }
}
