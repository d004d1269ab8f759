/*
 * Assigns the target's skinned mesh a random entry of mats at start.
 */
using UnityEngine;

public class RandomMaterial : MonoBehaviour
{
    public Material[] mats;
    public GameObject target;
    private void Start ()
    {
        target.GetComponent<SkinnedMeshRenderer> ().material = mats[Random.Range (0, mats.Length)];
    }
}
