/*
 * At start, gives the target's skinned mesh material a texture picked at random from the text
 * array.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour {
	public Texture[] text;
	public GameObject target;

	// Use this for initialization
	void Start () {
		Material mat = target.GetComponent<SkinnedMeshRenderer>().material;
		mat.SetTexture("_MainTex",text[Random.Range(0, text.Length)]);
	}
}
