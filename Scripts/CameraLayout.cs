using UnityEngine;

public class CameraLayout : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame: 3.76 on iPad, 4.23 on iPhone 4. Other devices keep the scene
        // size.
        GetComponent<Camera>().orthographicSize = DeviceOptions.IsIpad() ? 3.76f : DeviceOptions.IsIphone4() ? 4.23f : GetComponent<Camera>().orthographicSize;
    }
}
