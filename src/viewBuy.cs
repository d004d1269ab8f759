/*
 * Skin shop entry: each instance sells or selects the single skin numbered id for the preview
 * renderer horseView. Awake shows the saved skin from PlayerController.Instance.SkinCurrent and
 * its equip object. Start marks the skin as owned if PlayerPrefs holds its CustomSkinCoin key, and
 * buyTexture either buys the skin or just selects it. All arrays are indexed by skin id, so their
 * lengths must match.
 */
using UnityEngine;
using UnityEngine.UI;
using uCPf;

public class viewBuy : MonoBehaviour
{
    public Sprite[] spArray;
    public Material[] mainMaterialArray;
    public Material[] secondMaterialArray;
    public SkinnedMeshRenderer horseView;
    public int[] textureCount;
    public bool[] bought;
    public int id;
    public bool ForAwake;
    public Image colorPicker;
    public int colorCount;
    public GameManager gm;
    public ColorPicker cP;
    public GameObject MyCoin;
    public GameObject[] equip;


    void Awake()
    {
        // Only one equip object is active at a time: all are hidden, then the current skin's one
        // is shown.
        foreach (GameObject oo in equip)
        {
            oo.SetActive(false);
        }

        horseView.materials = new Material[] { mainMaterialArray[PlayerController.Instance.SkinCurrent], secondMaterialArray[PlayerController.Instance.SkinCurrent] };
       equip[PlayerController.Instance.SkinCurrent].SetActive(true);
    }

    void Start()
    {
        if (ForAwake)
        {
        }
        else
        {
            GetComponent<Image>().sprite = spArray[id];
        }

        // Ownership is kept as the key's presence. Only this instance's bought entry is set, so
        // other ids in its array stay false.
        if (PlayerPrefs.HasKey("CustomSkinCoin" + id))
        {
            MyCoin.SetActive(false);
            bought[id] = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void buyTexture()
    {
        // If the skin is not owned, it is bought only with enough xpCurrency: 500 against a price
        // of 300 leaves 200. Otherwise nothing happens.
        if (!bought[id])
        {
            if (gm.playerInfo.xpCurrency >= textureCount[id])
            {
                gm.playerInfo.xpCurrency -= textureCount[id];

                gm.AdsCounter("Shop");

                horseView.materials = new Material[] { mainMaterialArray[id], secondMaterialArray[id] };
                foreach (GameObject oo in equip)
                {
                    oo.SetActive(false);
                }
                bought[id] = true;
                MyCoin.SetActive(false);
                // Ownership and selection are saved so that Start and Awake restore them next
                // time.
                PlayerPrefs.SetInt("CustomSkinCoin" + id, 1);
                PlayerController.Instance.SkinCurrent = id;
                PlayerPrefs.SetInt("SkinCurrent", PlayerController.Instance.SkinCurrent);
                gm.GetComponent<PlayerController>().currentHair++;
                equip[id].SetActive(true);
            }
        }
        else
        {
            // If the skin is already owned, it is selected without charging.
            horseView.materials = new Material[] { mainMaterialArray[id], secondMaterialArray[id] };
            PlayerController.Instance.SkinCurrent = id;
            PlayerPrefs.SetInt("SkinCurrent", PlayerController.Instance.SkinCurrent);
            foreach (GameObject oo in equip)
            {
                oo.SetActive(false);
            }
            equip[id].SetActive(true);
        }
    }

    /// <summary>
    /// Charges colorCount and increases currentColor; nothing is saved or applied here.
    /// </summary>
    public void buyColor()
    {
        if (gm.playerInfo.xpCurrency >= colorCount)
        {
            gm.playerInfo.xpCurrency -= colorCount;
            gm.GetComponent<PlayerController>().currentColor++;

        }
    }
}
