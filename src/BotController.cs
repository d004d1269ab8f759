/*
 * Health and aggression of an animal that the radar, allies and the player's spells read.
 */
using UnityEngine;

public class BotController : MonoBehaviour
{
    public float healthCurrent;
    public bool agressive;
}
