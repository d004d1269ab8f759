/*
 * Every time this menu is enabled, it shows googleGameObject and hides amazonGameObject; both
 * fields must be assigned.
 */
using UnityEngine;

public class LoseMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject googleGameObject;
    [SerializeField]
    private GameObject amazonGameObject;

    private void OnEnable()
    {
        googleGameObject.SetActive(true);
        amazonGameObject.SetActive(false);
    }
    
}
