/*
 * Doubles the pixel drag threshold of the EventSystem on the same GameObject, once, at start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomDragThresold : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<EventSystem>().pixelDragThreshold *= 2;
    }
}
