/*
 * Scrolls background layers by shifting each texture's main offset instead of moving objects.
 * Start locates the camera through its Camera2DFollow component. Each FixedUpdate measures how far
 * that camera moved since the previous fixed step and calls NewOffset for every ParallaxLayer.
 * Each layer's settings choose its speed, whether it follows the camera or scrolls on its own, and
 * whether the vertical axis scrolls.
 */
using System;
using UnityEngine;

public class ParallaxViaOffset : MonoBehaviour
{

    float scrollSpeed = 0.01f;
    public bool YAxis;
    Transform CameraMan;
    public ParallaxLayer[] parallaxLayers;
    public Renderer Layer1;
    public Renderer Layer2;
    public Renderer Layer3;
    int phase;
    float nextCheck;
    [SerializeField] Vector3 EarlyPos = Vector3.zero;
    [SerializeField] Vector3 LatePos = Vector3.zero;
    [SerializeField] Vector3 Delta;
    bool CheckPos;
    float XOffset;
    float YOffset;
    Vector3 lastPosition;

    // Start is called before the first frame update
    void Start()
    {
        //Assuming Camera-Man as Camera2DFollow Script, gets its transform
        CameraMan = FindObjectOfType<UnityStandardAssets._2D.Camera2DFollow>().GetComponent<Transform>();
        lastPosition = CameraMan.position;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // lastPosition is updated only after the loop, so every layer uses the same Delta.
        Delta = CameraMan.position - lastPosition;

        for (int i = 0; i < parallaxLayers.Length; i++)
        {
            ParallaxLayer layer = parallaxLayers[i];

            // Inside FixedUpdate the frame time is the fixed step. With speed 2 and a 0.02 s step
            // this passes -0.04, so a camera move of 1 unit right shifts the x offset by -0.04.
            NewOffset(layer.Renderer, layer.ScrollSpeed * -1f * Time.deltaTime, layer.AutoScoll, layer.yAxis);
        }

        lastPosition = CameraMan.position;
    }


    void NewOffset(Renderer _renderer, float _scrollSpeed, bool _autoScroll, bool _yAxis)
    {
        Vector2 offset = _renderer.material.GetTextureOffset("_MainTex");
        if (!_autoScroll)
        {
            if (_yAxis)
            {
                // The y term negates the already negated speed, so the vertical offset moves with
                // the sign of the camera's movement while the horizontal offset moves against it.
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(offset.x + Delta.x * _scrollSpeed, offset.y + Delta.y * -_scrollSpeed));
            }
            else
            {
                // Without yAxis the vertical offset is set to 0 rather than kept.
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(offset.x + Delta.x * _scrollSpeed, 0));
            }
        }
        else
        {
            if (_yAxis)
            {
                // Auto-scroll ignores the camera and advances by 0.1 times the scaled speed each
                // fixed step.
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(offset.x + 0.1f * _scrollSpeed, offset.y + 0.1f * -_scrollSpeed));
            }
            else
            {
                _renderer.material.SetTextureOffset("_MainTex", new Vector2(offset.x + 0.1f * _scrollSpeed, 0));
            }
        }
    }

    float XDelta()
    {
        return LatePos.x - EarlyPos.x;
    }


    void LateUpdate()
    {
        LatePos = CameraMan.position;
    }
}

/// <summary>
/// Serializable so the layer list can be edited in the inspector; the properties only wrap the
/// private serialized fields.
/// </summary>
[System.Serializable]
public class ParallaxLayer //class to store all values together
{
    [SerializeField] Renderer _renderer;
    [SerializeField] float _scrollSpeed;
    [SerializeField] bool _autoScroll;
    [SerializeField] bool _yAxis;

    public Renderer Renderer
    {
        get
        { return _renderer; }

        set
        { _renderer = value; }
    }

    public float ScrollSpeed
    {
        get
        { return _scrollSpeed; }

        set
        { _scrollSpeed = value; }
    }
    public bool AutoScoll
    {
        get
        { return _autoScroll; }

        set
        { _autoScroll = value; }
    }
    public bool yAxis
    {
        get
        { return _yAxis; }

        set
        { _yAxis = value; }
    }

}
