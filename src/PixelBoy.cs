/*
 * Pixelates a camera's image by rendering it at a fixed width w and a height matched to the
 * screen's aspect, then stretching it back with point filtering so pixels stay hard-edged.
 */
using UnityEngine;
 
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/PixelBoy")]
 
public class PixelBoy : MonoBehaviour {
    public Camera cam;

    public int w = 720;

    int h;
 
    protected void Start()
    {
        cam = GetComponent<Camera>();
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
 
    }

private void Update() {
    float ratio = (float)cam.pixelHeight / cam.pixelWidth;
    // For a 1920 x 1080 camera the ratio is 0.5625, so w = 720 gives h = 405.
    h = Mathf.RoundToInt(w * ratio);
}

    // Called by the camera to apply the image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {   
        source.filterMode = FilterMode.Point;

        RenderTexture buffer = RenderTexture.GetTemporary(w, h, -1);

        buffer.filterMode = FilterMode.Point;

        Graphics.Blit(source, buffer);
        Graphics.Blit(buffer, destination);

        RenderTexture.ReleaseTemporary(buffer);
    }    

}
