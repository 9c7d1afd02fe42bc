/*
 * Scales the orthographic size on wake so that the view width tuned for screenResolution is kept
 * at any screen aspect.
 */
using UnityEngine;

public class OrthographicCamera : MonoBehaviour {

    public Vector2 screenResolution;

    void Awake()
    {
        Camera camera = GetComponent<Camera>();

        // Set the size.
        float tunedSize = camera.orthographicSize;
        float tunedRatio = screenResolution.y / screenResolution.x;
        float screenRatio = (float)Screen.height / Screen.width;
        // For example, size 5 tuned at 1280x720 on a 4:3 screen gives about 6.67.
        camera.orthographicSize = (tunedSize / tunedRatio) * screenRatio;
    }

    void Start () {
		
	}
}
