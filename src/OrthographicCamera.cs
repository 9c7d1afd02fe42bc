using UnityEngine;

public class OrthographicCamera : MonoBehaviour {

    public Vector2 screenResolution;

    void Awake()
    {
        Camera camera = GetComponent<Camera>();

        // Set the size.
        float y1 = camera.orthographicSize;
        // This is the aspect ratio (height over width) that the set orthographicSize was tuned
        // for.
        float x1 = screenResolution.y / screenResolution.x;
        float ratio = (float)Screen.height / (float)Screen.width;
        // Size grows with the device's height-to-width ratio, so the visible width stays fixed
        // across screen shapes.
        float y2 = (y1 / x1) * ratio;
        camera.orthographicSize = y2;
    }

    void Start () {
		
	}
}
