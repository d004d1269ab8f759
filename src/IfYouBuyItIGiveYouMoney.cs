/*
 * Adds 100000 to xpCurrency on the object named GameManager and sets "money" to 100, which
 * SaveTutor checks so the grant is given only once.
 */
using UnityEngine;

public class IfYouBuyItIGiveYouMoney : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void getMoney()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().playerInfo.xpCurrency += 100000;

        PlayerPrefs.SetInt("money", 100);
    }
}
