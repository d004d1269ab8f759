using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    public int myMisId; // id заданий  0 - нет 1 - собрать К объектов 2 - убить К животных

    public int objectMax; //для 1 задания. Количество объектов, которые надо собрать
    public int objectCurrent; //для 1 задания. Количество объектов, которые собрал игрок
    public int killMax; //для 2 задания. Количество животных, которых надо убить
    public int killCurrent; //для 2 задания. Количество животных, которых убил игорок
    public int misCount; //для 1 и 2 заданий. Количество xp после выполнения задания

    public Text misText; //Текстовое поле задания - в него записываю текст задания
    public Text misProgress; //Текстовое поле прогресса - в нем отображается прогресс выполнения задания
    public Text misCountText; // Количество опыта за задание
    private bool misComplete; // Задание выполнено???

    public GameObject misWindow;
    public GameObject misBtn;

    private void Start ()
    {
        misText.text = "Mission doesn't exist";
        misProgress.text = "?/?";
        misCountText.text = "0";
    }

    private void Update ()
    {
        if (myMisId == 1 && !misComplete)
        {
            misProgress.text = objectCurrent.ToString () + "/" + objectMax.ToString ();
            if (objectCurrent >= objectMax)
            {
                misComplete = true;
                SetMission ();
            }
        }
        if (myMisId == 2 && !misComplete)
        {
            misProgress.text = killCurrent.ToString () + "/" + killMax.ToString ();
            if (killCurrent >= killMax)
            {
                misComplete = true;
                SetMission ();
            }
        }
    }

    public void SetMission ()
    {
        if (misComplete)
        {
            if (myMisId == 1)
            {
                objectCurrent = 0;
                objectMax = 0;
            }
            else if (myMisId == 2)
            {
                killCurrent = 0;
                killMax = 0;
            }
            GetComponent<GameManager> ().playerInfo.XP += misCount;
            GetComponent<GameManager> ().playerInfo.xpCurrency += misCount;
            misText.text = "No task";
            misProgress.text = "?/?";
            misCountText.text = "0";
            myMisId = 0;
            misComplete = false;
        }
    }

    public void GetMission (int id, string animalName)
    {
        GameObject.Find ("GameManager").GetComponent<PlayerController> ().SoundPlay ("soundMissionActive");
        myMisId = id;
        if (myMisId != 0)
        {
            if (myMisId == 1)
            {
                objectMax = Random.Range (5, 11);
                misCount = objectMax * 100;
                misText.text = "Collected " + objectMax.ToString () + " objects";
                misCountText.text = misCount.ToString ();
            }
            else if (myMisId == 2)
            {
                killMax = Random.Range (1, 6);
                misCount = killMax * 125;
                misText.text = "Defent " + killMax.ToString () + " " + animalName;
                misCountText.text = misCount.ToString ();
            }
        }
        else
        {
            killCurrent = 0;
            objectCurrent = 0;
        }
    }
}
