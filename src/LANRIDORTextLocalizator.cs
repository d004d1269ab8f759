/*
 * Holds a text key that can be set in the inspector or through TextKey; setting the property
 * stores the key and then calls Refresh on the same component.
 */
using UnityEngine;
using UnityEngine.UI;

public class LANRIDORTextLocalizator : MonoBehaviour {
    [SerializeField]
    private string textKey;
    private Text text;

    public string TextKey {
        get { return this.textKey; }
        set {
            this.textKey = value;
            this.Refresh();
        }
    }

    private void Refresh() {

    }
}
