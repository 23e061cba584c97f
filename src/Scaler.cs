/*
 * Sizes a RectTransform to the camera's orthographic view width, with the height taken from
 * aspect. It runs in both play and edit mode and rescales whenever the orthographic size changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Scaler : MonoBehaviour {

    public Camera cam;
    private float prevSize;

    public RectTransform canvas;
    public float aspect = 1;
	// Use this for initialization
	void Start () {
        


        Scale();
    }

    void Scale(){
        if (cam == null || canvas == null) {
            return;
        }
        prevSize = cam.orthographicSize;
        float camRealAspect = (float)Screen.width / Screen.height;
        // For example, orthographic size 5 on 1920×1080 gives a width of 17.78, and with aspect 1
        // a height of 17.78.
        float canvasWidth = 2 * prevSize * camRealAspect;
        float canvasHeight = canvasWidth / aspect;
        canvas.sizeDelta = new Vector2 (canvasWidth, canvasHeight);
    }

    // Update is called once per frame
    void Update () {
        // The screen aspect is read inside Scale, but only a change of orthographic size calls it
        // again.
        if (cam != null && cam.orthographicSize != prevSize) {
            Scale();
        }
	}
}
