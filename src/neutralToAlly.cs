/*
 * Player-side trigger that turns nearby neutral bears into herd allies and lets the player have a
 * cub with an ally. OnTriggerEnter stores the bear in range and shows the matching button, and
 * OnTriggerExit clears it. The button handler GetOverHere acts on whichever target is stored,
 * trying a recruit first. Both actions spend counters in GameManager.playerInfo: a recruit uses
 * one allyAmount and grants one childAmount, and a cub uses one childAmount. After either action
 * Update keeps this trigger off for 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class neutralToAlly  : MonoBehaviour {

    public GameObject btnGetAlly;
    public GameObject  btnGetChild;
    /// <summary>
    /// Bear currently in range: ally is a neutral one that can be recruited, and allyLover is an
    /// ally that can still have a cub. GetOverHere checks ally first.
    /// </summary>
    GameObject ally,allyLover;
    /// <summary>
    /// Seconds left with this SphereCollider switched off; each action in GetOverHere sets it to
    /// 0.3.
    /// </summary>
    float timer;
   
    /// <summary>
    /// Set on the first neutral contact while recruits are available and never cleared in this
    /// class, so from then on times counts down every frame, past zero too.
    /// </summary>
    bool isActiveAlly;
	GameObject  misObj;
	public GameObject plGm;
    public GameObject  hChild;
    SP_upgradeMenu SP;
    public FadeRed fadeToSex;
    GameManager gm;
    public GameObject textLvl;
    /// <summary>
    /// Countdown that must reach zero or below before the cub button is offered; Update lowers it
    /// only while isActiveAlly is set.
    /// </summary>
    public float times;
    public GameObject allyConvas;

    void Start()
    {
    }

        // Update is called once per frame
        void Update()
    {
        if (isActiveAlly) {
            times -= Time.deltaTime;
        }

		// While timer runs the trigger stays disabled; once it is spent, the collider is turned
		// back on, and it is written only when it was off.
		if (timer > 0) {
			timer -= Time.deltaTime;
			GetComponent<SphereCollider> ().enabled = false;
		
		} else {
			if (!GetComponent<SphereCollider>().enabled) {
				GetComponent<SphereCollider>().enabled = true;
		
			}
		}
    }


           private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("neutral")) {
            // Recruiting needs at least one allyAmount; without it, a hint is shown instead.
            if (plGm.GetComponent<GameManager>().playerInfo.allyAmount >= 1)
            {
                // Storing the neutral bear and clearing the other targets makes GetOverHere take
                // the recruit path.
                misObj = null;
                allyLover = null;
                ally = coll.gameObject;
                btnGetAlly.SetActive(true);
                isActiveAlly = true;
            }
            else
            {
                // Every level band writes the same hint text, and a new allyConvas copy is
                // instantiated on each such contact.
                if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 5)
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new bear";
                }
                if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 15 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL >= 5)
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new bear";

                }
                if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 25 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL >= 15)
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new bear";

                }
                if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 30 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL >= 25)
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new bear";

                }
                if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 35 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL >= 30)
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new bear";

                }
                if (plGm.GetComponent<GameManager>().playerInfo.PLEVEL < 50 && plGm.GetComponent<GameManager>().playerInfo.PLEVEL >= 35)
                {
                    textLvl.GetComponent<Text>().text = "Increase your herd points to recruit new bear";
                }
                Instantiate(allyConvas);
            }
        }

        if (coll.CompareTag("ally")) {
            // Allies whose allyScript flag is set are ignored; GetOverHere sets that flag on the
            // partner after a cub.
            if (!coll.gameObject.GetComponent<allyScript>().iFuckedWithYou)
            {
                allyLover = coll.gameObject;
                // The cub button shows only once times has run down. ally is not cleared here, so
                // an earlier neutral target still wins in GetOverHere.
                if (times <= 0)
                {
                    btnGetChild.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Leaving either kind of bear forgets all targets and hides both buttons, even if another bear
    /// is still inside.
    /// </summary>
    private void OnTriggerExit(Collider coll)
    {
		if (coll.CompareTag("neutral")) {
            ally = null;
			misObj = null;
			allyLover = null;
            btnGetAlly.SetActive(false);
            btnGetChild.SetActive(false);
		}

		if (coll.CompareTag("ally")) {
			ally = null;
			misObj = null;
			allyLover = null;
			btnGetAlly.SetActive(false);
			btnGetChild.SetActive(false);
		}
    }
	/// <summary>
	/// Button handler: recruits ally if one is stored, otherwise tries a cub with allyLover; with
	/// no target it does nothing.
	/// </summary>
	public void GetOverHere()
    {
		if (ally != null)
		{
            // Checked again because allyAmount may have been spent since the button appeared.
            if (plGm.GetComponent<GameManager>().playerInfo.allyAmount >= 1)
            {
                plGm.GetComponent<PlayerController>().currentHorse++;
                // The trigger is switched off and timer set, so Update re-enables it 0.3 s later.
                GetComponent<SphereCollider>().enabled = false;
                btnGetAlly.SetActive(false);
                btnGetChild.SetActive(false);
                timer = 0.3f;
                // The bear becomes an ally: its SphereCollider is enabled and its tag changed, so
                // later contacts take the ally branch. Example: allyAmount 2 and childAmount 0
                // become 1 and 1.
                ally.GetComponent<SphereCollider>().enabled = true;
                ally.tag = "ally";
                ally.GetComponent<allyScript>().isAlly = true;
                plGm.GetComponent<GameManager>().playerInfo.MyAlly++;
                plGm.GetComponent<GameManager>().playerInfo.allyAmount--;

                FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player and another bear are good friends now");
                // Each recruit grants one cub allowance.
                plGm.GetComponent<GameManager>().playerInfo.childAmount++;
                Debug.Log("Child" + plGm.GetComponent<GameManager>().playerInfo.childAmount);
                ally = null;
            }
        }
        else if (allyLover != null)
        {
            Debug.Log("####Chilllld  " + plGm.GetComponent<GameManager>().playerInfo.childAmount);
            if (!allyLover.GetComponent<allyScript>().iFuckedWithYou)
            {
                Debug.Log("####Chilllld  " + plGm.GetComponent<GameManager>().playerInfo.childAmount);

                // A cub costs one childAmount; with none left, nothing happens.
                if (plGm.GetComponent<GameManager>().playerInfo.childAmount >= 1)
                {
                    Debug.Log("FUCK");
                    plGm.GetComponent<PlayerController>().currentChild++;
                    plGm.GetComponent<GameManager>().playerInfo.MyChildren++;
                    // The fade image is shown now and hidden by the fade coroutine after 2
                    // seconds.
                    fadeToSex.GetComponent<Image>().enabled = true;
                    StartCoroutine(fade());
                    fadeToSex.StartFade();
                    allyLover.GetComponent<allyScript>().iFuckedWithYou = true;
                    // hChild serves as a template: it is set up as a cub ally before Instantiate
                    // and set back to neutral afterwards, so only the copy keeps the cub settings.
                    // The clone must stay between these two blocks.
                    hChild.GetComponent<allyScript>().iAmYourChild = true;
                    hChild.GetComponent<allyScript>().isAlly = true;
                    GetComponent<SphereCollider>().enabled = false;
					btnGetAlly.SetActive(false);
					btnGetChild.SetActive(false);
                    timer = 0.3f;
					hChild.GetComponent<SphereCollider>().enabled = true;
                    hChild.GetComponent<CapsuleCollider>().radius = 1.4f;
                    hChild.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1.7f, 0.27f);
					hChild.tag = "ally";
                    // The cub appears 2 units along x and z from the partner, with the partner's
                    // rotation; a partner at (10, 0, 5) gives (12, 0, 7).
                    Instantiate(hChild, new Vector3(allyLover.transform.position.x + 2f, allyLover.transform.position.y, allyLover.transform.position.z + 2f), allyLover.transform.rotation);
                    // Template restored: flags off, SphereCollider off, smaller capsule, neutral
                    // tag.
                    hChild.GetComponent<allyScript>().iAmYourChild = false;
                    hChild.GetComponent<SphereCollider>().enabled = false;
                    hChild.GetComponent<allyScript>().isAlly = false;
                    hChild.GetComponent<CapsuleCollider>().radius = 0.8f;
                    hChild.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.86f, 0.27f);
                    hChild.tag = "neutral";
                    plGm.GetComponent<GameManager>().playerInfo.childAmount--;
                    FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Player get a new child");
                }
            }
		} 
    }

    /// <summary>
    /// Runs alongside fadeToSex.StartFade and hides the image after 2 seconds.
    /// </summary>
    IEnumerator fade() {
        yield return new WaitForSeconds(2);
        fadeToSex.GetComponent<Image>().enabled = false;      
    }
}
