/*
 * On-screen debug overlay that mirrors every Unity log message as coloured UI text, or instead
 * shows a smoothed FPS readout. Start builds the info box and the log holder, then subscribes
 * HandleUnityLog to Application.logMessageReceived until OnDestroy; HandleUnityLog formats each message and passes
 * it to PrintMessage. textList holds every message, but only entries from index lastLog onward
 * have a live text object. ChangeMode and the TempLog expiry in Update move lastLog forward.
 * Messages are written to PlayerPrefs on every tenth entry and read back by LoadLogs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Console : MonoBehaviour
{
    /// <summary>
    /// Seconds a message stays on screen in TempLog mode before Update removes it.
    /// </summary>
    private const float LOG_LIFE_TIME = 5f;
    /// <summary>
    /// Pixel height of one text row; entry and holder heights are multiples of it.
    /// </summary>
    private const float LOG_HEIGHT = 16f;

    private const int LOG_SAVE_MAX = 100;
    /// <summary>
    /// PrintMessage calls SaveLogs whenever textList.Count is a multiple of this.
    /// </summary>
    private const int LOG_SAVE_EVERY = 10;

    private const float FPS_UPDATE_EVERY = 0.5f;

    private static Console _instance;

    /// <summary>
    /// One log entry. Because it is a struct stored in a List, a field can't be changed in place,
    /// so updates replace the whole element. go is null once the text object is destroyed, and rows
    /// is the line count.
    /// </summary>
    private struct ConsoleText
    {
        public float bornTime;
        public string text;
        public LogType type;
        public GameObject go;
        public int rows;
    };

    /// <summary>
    /// Looked up lazily with FindObjectOfType and cached; it is null when no Console is in the
    /// scene.
    /// </summary>
    public static Console Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Console>();
            }

            return _instance;
        }
    }


    /// <summary>
    /// TempLog and FullLog both show the log box, and only TempLog expires messages; Info shows
    /// just the FPS box.
    /// </summary>
    public enum Mode { Info, TempLog, FullLog };
    Mode currentMode;

    List<ConsoleText> textList;

    float fpsDeltaTime;
    float fpsUpdateTime;

    /// <summary>
    /// Index of the first entry still on screen; entries before it have no text object.
    /// </summary>
    int lastLog;

    GameObject infoBox;
    GameObject logsBox, logHolder;

    Text fpsText;

    /// <summary>
    /// Both boxes must exist before ChangeMode toggles them. DeleteLogs removes the saved count
    /// key, so LoadLogs here finds none and starts with an empty list.
    /// </summary>
    void Start()
    {
        DeleteLogs();

        LoadLogs();

        InitInfoBox();
        InitLogHolder();

        currentMode = Mode.FullLog;
        ChangeMode(currentMode);

        // From here on every Unity log message, including this component's own print calls, goes
        // through HandleUnityLog; SaveLogs' print therefore adds one more entry right after each
        // save.
        Application.logMessageReceived += HandleUnityLog;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= HandleUnityLog;
    }

    void Update()
    {
        if (currentMode == Mode.TempLog)
        {
            // Only the oldest visible entry is checked, so at most one message expires per frame,
            // in order.
            if (textList.Count > lastLog && Time.time - textList[lastLog].bornTime > LOG_LIFE_TIME)
            {
                Destroy(textList[lastLog].go);
                // Keeps the text for saving but drops the destroyed object, then lastLog skips
                // past it.
                textList[lastLog] = new ConsoleText() { bornTime = textList[lastLog].bornTime, text = textList[lastLog].text, type = textList[lastLog].type, go = null, rows = textList[lastLog].rows };
                lastLog++;

                UpdateLogPositions();
            }
        }

        if (currentMode == Mode.Info)
        {
            // Exponential moving average of frame time, moving 10% of the way toward each new
            // frame's delta.
            fpsDeltaTime += (Time.deltaTime - fpsDeltaTime) * 0.1f;

            // The label refreshes about every 0.5 s. fpsUpdateTime advances in fixed steps, so
            // after a long gap it catches up one step per frame. Example: an average of 0.02 s
            // shows '20.0 ms (50 fps)'.
            if (fpsUpdateTime <= Time.time)
            {
                fpsUpdateTime += FPS_UPDATE_EVERY;

                float msec = fpsDeltaTime * 1000.0f;
                float fps = 1.0f / fpsDeltaTime;

                string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
                fpsText.text = text;
            }
        }
    }

    /// <summary>
    /// Stacks visible entries top to bottom by accumulated rows and sets the holder height to the
    /// total; entries with 1 and 2 rows give a holder 48 pixels tall.
    /// </summary>
    void UpdateLogPositions()
    {
        int rows = 0;
        for (int i = lastLog; i < textList.Count; i++)
        {
            textList[i].go.transform.localPosition = new Vector3(0, -LOG_HEIGHT * rows, 0);
            rows += textList[i].rows;
        }

        Vector3 newSize = logHolder.GetComponent<RectTransform>().sizeDelta;
        newSize.y = rows * LOG_HEIGHT;
        logHolder.GetComponent<RectTransform>().sizeDelta = newSize;
    }

    /// <summary>
    /// The log box spans the full width and half the screen height, pivoted at its top-left corner
    /// at the top of the screen. The holder inside starts with zero height and grows in
    /// UpdateLogPositions.
    /// </summary>
    void InitLogHolder()
    {
        logsBox = new GameObject("LogBox");
        logsBox.AddComponent<RectTransform>();
        logsBox.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height * 0.5f);
        logsBox.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
        logsBox.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
        logsBox.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
        logsBox.transform.SetParent(transform);
        logsBox.transform.position = new Vector3(0f, Screen.height, 0f);

        logHolder = new GameObject("LogHolder");
        logHolder.AddComponent<RectTransform>();
        logHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, 0);
        logHolder.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
        logHolder.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
        logHolder.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
        logHolder.transform.SetParent(logsBox.transform);
        logHolder.transform.position = new Vector3(0f, Screen.height, 0f);
    }

    void OnSliderMoveTo(float t)
    {
        print(t);
    }

    /// <summary>
    /// A semi-transparent black canvas, 20% by 10% of the screen and pinned to the top-left corner,
    /// holds the FPS label.
    /// </summary>
    void InitInfoBox()
    {
        Font ArialFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");

        infoBox = new GameObject();
        infoBox.AddComponent<Canvas>();
        infoBox.name = "InfoBox";
        infoBox.AddComponent<Image>();
        infoBox.GetComponent<Image>().sprite = new Sprite();
        infoBox.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.3f);
        infoBox.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * 0.2f, Screen.height * 0.1f);
        infoBox.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
        infoBox.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
        infoBox.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);

        GameObject fpsObject = new GameObject();
        fpsObject.name = "fpsText";
        fpsText = fpsObject.AddComponent<Text>();
        fpsText.font = ArialFont;
        fpsText.fontSize = 10;
        fpsText.raycastTarget = false;
        fpsText.text = "testFPS: 10";
        fpsObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * 0.35f, Screen.height * 0.1f);
        fpsObject.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
        fpsObject.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
        fpsObject.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
        fpsObject.transform.SetParent(infoBox.transform);
        fpsObject.transform.position = new Vector3(0, 0, 0);

        infoBox.transform.SetParent(transform);
        infoBox.transform.position = new Vector3(0f, Screen.height, 0f);
    }

    /// <summary>
    /// Saved entries come back with bornTime 0, rows 0 and no text object. lastLog is set past
    /// them, so they stay in the list but are not shown.
    /// </summary>
    void LoadLogs()
    {
        textList = new List<ConsoleText>();
        lastLog = 0;
        // A missing count key returns -1 and leaves the list empty.
        int savedLogNumber = PlayerPrefs.GetInt("Console_logCount", -1);
        if (savedLogNumber < 0)
        {
            return;
        }

        lastLog = savedLogNumber;
        for (int i = 0; i < savedLogNumber; i++)
        {
            ConsoleText cText = new ConsoleText();
            cText.bornTime = 0;
            cText.text = PlayerPrefs.GetString("Console_log" + i);
            cText.type = (LogType)PlayerPrefs.GetInt("Console_type" + i);
            cText.go = null;
            textList.Add(cText);
        }
    }

    /// <summary>
    /// Splits each of the first two stack lines on '/' and ')' and keeps the second-to-last piece,
    /// so a line ending 'Assets/Script/X.cs:12)' contributes 'X.cs:12'. Lines with fewer than two
    /// pieces are skipped. The message becomes 'text // , X.cs:12, Y.cs:40'.
    /// </summary>
    private void HandleUnityLog(string logString, string stackTrace, LogType type)
    {
        string info = string.Empty;
        var stackTraceLines = stackTrace.Split('\n');
        for (int i = 0; i < 2 && i < stackTraceLines.Length; i++)
        {
            var line = stackTraceLines[i];
            var lineParts = line.Split(new[] { '/', ')' });
            if (lineParts.Length < 2)
            {
                continue;
            }
            info = info + ", " + lineParts[lineParts.Length - 2];
        }

        PrintMessage(logString + " // " + info, type);
    }

    /// <summary>
    /// Builds an unparented, full-width text object sized for the given number of rows, with a
    /// black outline.
    /// </summary>
    GameObject CreateTextBox(int rows)
    {
        Font ArialFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");

        GameObject newObject = new GameObject();
        newObject.AddComponent<Text>();
        newObject.GetComponent<Text>().font = ArialFont;
        newObject.GetComponent<Text>().fontSize = 10;
        newObject.GetComponent<Text>().raycastTarget = false;


        newObject.AddComponent<RectTransform>();
        newObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, LOG_HEIGHT * rows);
        newObject.GetComponent<RectTransform>().pivot = new Vector2(0f, 1f);
        newObject.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
        newObject.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);

        newObject.AddComponent<Outline>();
        newObject.GetComponent<Outline>().effectColor = Color.black;
        newObject.GetComponent<Outline>().effectDistance = new Vector2(1f, -1f);

        return newObject;
    }

    /// <summary>
    /// Removes the count key and every numbered text and type key below that count; with no saved
    /// count, GetInt returns 0 and only the count key is touched.
    /// </summary>
    public void DeleteLogs()
    {
        int savedLogNumber = PlayerPrefs.GetInt("Console_logCount");
        PlayerPrefs.DeleteKey("Console_logCount");
        for (int i = 0; i < savedLogNumber; i++)
        {
            PlayerPrefs.DeleteKey("Console_log" + i);
            PlayerPrefs.DeleteKey("Console_type" + i);
        }
    }

    /// <summary>
    /// Stores the count of saved entries, min(100, Count), then each of those entries' text and type
    /// under numbered keys, from the last down to 0; an empty list writes only the count.
    /// </summary>
    public void SaveLogs()
    {
        print("logs are saved");
        PlayerPrefs.SetInt("Console_logCount", Mathf.Min(LOG_SAVE_MAX, textList.Count));
        for (int i = Mathf.Min(LOG_SAVE_MAX, textList.Count) - 1; i >= 0; i--)
        {
            PlayerPrefs.SetString("Console_log" + i, textList[i].text);
            PlayerPrefs.SetInt("Console_type" + i, (int)textList[i].type);
        }
    }

    /// <summary>
    /// Switching mode clears the screen: every visible text object is destroyed and lastLog moves
    /// to the end, so only messages printed afterwards appear.
    /// </summary>
    public void ChangeMode(Mode mode)
    {
        currentMode = mode;

        infoBox.SetActive(false);
        logsBox.SetActive(false);

        for (int i = lastLog; i < textList.Count; i++)
        {
            Destroy(textList[i].go);
            textList[i] = new ConsoleText() { bornTime = textList[i].bornTime, text = textList[i].text, type = textList[i].type, go = null, rows = textList[i].rows };
        }
        lastLog = textList.Count;
        switch (mode)
        {
            case Mode.Info:
                infoBox.SetActive(true);
                break;
            case Mode.TempLog:
                logsBox.SetActive(true);
                break;
            case Mode.FullLog:
                logsBox.SetActive(true);
                break;
        }
    }

    public void PrintMessage(string text)
    {
        PrintMessage(text, LogType.Log);
    }

    public void PrintMessage(string text, LogType type)
    {
        // One row per line: a message with two newlines takes 3 rows, or 48 pixels.
        int rows = text.Split('\n').Length;
        GameObject textObject = CreateTextBox(rows);

        Color myColor = Color.white;
        // Errors and exceptions are red, warnings and asserts yellow, everything else white, all
        // at 70% opacity.
        if (type == LogType.Error || type == LogType.Exception)
            myColor = Color.red;
        else if (type == LogType.Assert || type == LogType.Warning)
            myColor = Color.yellow;
        else if (type == LogType.Log)
            myColor = Color.white;

        textObject.name = type.ToString() + "Log";
        myColor.a = 0.7f;

        textObject.GetComponent<Text>().text = text;
        textObject.GetComponent<Text>().color = myColor;
        // The object is named after the type and the full text, such as 'WarningLog: text'.
        textObject.name = textObject.name + ": " + text;

        int nowHeight = 0;
        for (int i = lastLog; i < textList.Count; i++)
        {
            nowHeight += textList[i].rows;
        }

        textObject.transform.SetParent(logHolder.transform);

        textList.Add(new ConsoleText() { bornTime = Time.time, text = text, type = type, go = textObject, rows = rows });

        // Every tenth message triggers SaveLogs, with loaded entries included in the count.
        if (textList.Count % LOG_SAVE_EVERY == 0)
        {
            SaveLogs();
        }

        UpdateLogPositions();
    }
}
