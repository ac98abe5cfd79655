using UnityEngine;

/// <summary>
/// Holds three sprites but does no scrolling.
/// </summary>
public class ParallaxLocalScroller : MonoBehaviour
{
    public Sprite right;
    public Sprite center;
    public Sprite left;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
