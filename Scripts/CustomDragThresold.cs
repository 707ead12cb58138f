using UnityEngine;
using UnityEngine.EventSystems;

public class CustomDragThresold : MonoBehaviour
{
    void Start()
    {
        // Doubling the threshold, for example 10 to 20 pixels, lets taps with slight finger
        // movement register as clicks. Needs an EventSystem on this object.
        int dragThreshold = this.GetComponent<EventSystem>().pixelDragThreshold;
        dragThreshold = dragThreshold * 2;
        this.GetComponent<EventSystem>().pixelDragThreshold = dragThreshold;
    }
}
