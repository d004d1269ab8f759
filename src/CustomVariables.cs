/*
 * A name paired with a float value, serializable so lists of them can be edited in the Unity
 * inspector.
 */
using UnityEngine;


[System.Serializable]
public class CustomVariables
{
    public string name;
    public float value;
}
