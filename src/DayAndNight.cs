/*
 * Drives a day/night lighting cycle. Each frame it advances t by unscaled time, so the cycle keeps
 * running while gGame pauses through timeScale. It then sets the skybox _Exposure and the ambient
 * intensity to defaultExposure plus 0.4 times cos(t * timeNight). With the defaults 0.6 and 0.01,
 * exposure swings between 0.2 and 1.0 over a period of about 628 seconds.
 */
using UnityEngine;

public class DayAndNight : MonoBehaviour
{
    private static DayAndNight _instance;

    /// <summary>
    /// Finds an existing component in the scene on first use, and creates a new GameObject carrying
    /// one only if none exists.
    /// </summary>
    public static DayAndNight Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DayAndNight>();
                //If still no instance find or created than instantiate one
                if (_instance == null)
                {
                    var go = new GameObject("DayAndNight");
                    _instance = go.AddComponent<DayAndNight>();
                }
            }

            return _instance;
        }
    }

    public float DayLength = 300; //в секундах

    public float DayFrequency;
    public float timeNight = 0.01f;
    public float timeNull = 0.01f;
    public float defaultExposure = 0.6f;
    public GameObject screenSleep;
    public GameObject btnSleep;
    public bool isBntActive;
    public float t;
    public float exposure;

    // Use this for initialization
    void Start()
    {
        DayFrequency = Mathf.PI / DayLength;
        // The cycle speed comes from timeNull, since timeNight is overwritten with it here.
        timeNight = timeNull;
    }

	
    
    // Update is called once per frame
    void Update()
    {
        t += Time.unscaledDeltaTime;
        DayFrequency = Mathf.PI / DayLength;
        exposure = defaultExposure + Mathf.Cos(t * timeNight) * 0.4f;
        
		RenderSettings.skybox.SetFloat("_Exposure", exposure);
        RenderSettings.ambientIntensity = exposure;

    }
}
