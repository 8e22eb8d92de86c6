/*
 * Fits a camera's viewport to a target aspect ratio by adding pillarbox or letterbox bars. One
 * background camera, shared across instances, paints the bars black.
 */
using UnityEngine;

public class AspectUtility : MonoBehaviour {

    private Camera cam;
    public float _wantedAspectRatio = 1.7777778f;
    private static Camera backgroundCam;

    void Awake()
    {
        cam = GetComponent<Camera>();

        if (!cam)
            cam = Camera.main;

        if (!cam)
        {
            Debug.LogError("No camera available");
            return;
        }       

        SetCamera();
    }

    public void SetCamera()
    {
        float _windowAspect = (float)Screen.width / (float)Screen.height;
        // Both ratios are truncated to two decimals before comparing. For example, 1920x1080 gives
        // 1.7777..., and both it and the default 1.7777778 become 1.77, so the full viewport is
        // used and any background camera is removed.
        if ((int)(_windowAspect * 100.0f) / 100.0f == (int)(_wantedAspectRatio * 100.0f) / 100.0f)
        {
            cam.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
            if (backgroundCam)
                Destroy(backgroundCam.gameObject);

            return;
        }

        // Pillarbox
        if (_windowAspect > _wantedAspectRatio)
        {
            // Example, 2560x1080: the window ratio is 2.370, so inset = 1 - 1.778/2.370 = 0.25.
            // The view is then 75% wide, starting at x 0.125. Letterboxing works the same way
            // along the height.
            float inset = 1.0f - _wantedAspectRatio / _windowAspect;
            cam.rect = new Rect(inset / 2.0f, 0.0f, 1.0f - inset, 1.0f);
        }
        else
        {
            // Letterbox
            float inset = 1.0f - _windowAspect / _wantedAspectRatio;
            cam.rect = new Rect(0.0f, inset / 2.0f, 1.0f, 1.0f - inset);
        }

        if (!backgroundCam)
        {
            backgroundCam = new GameObject("BackgroundCam", typeof(Camera)).GetComponent<Camera>();
            // The lowest depth renders before every other camera, and a culling mask of 0 draws no
            // objects, so this camera only clears the bars to black.
            backgroundCam.depth = int.MinValue;
            backgroundCam.orthographic = true;
            backgroundCam.clearFlags = CameraClearFlags.SolidColor;
            backgroundCam.backgroundColor = Color.black;
            backgroundCam.cullingMask = 0;
            backgroundCam.allowHDR = false;
            backgroundCam.allowMSAA = false;
        }
    }
}
