/*
 * The route state of car1: gPoint checkpoints advance botPoint and set botPT, and gGame reads
 * botPoint.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
    public int botPoint;
    public Vector3 botPT;
}
