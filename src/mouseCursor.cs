/*
 * Replaces the system cursor with this sprite. It hides the OS cursor and moves the object to the
 * mouse's world position each frame. The sprite appears once the mouse moves right.
 */
using UnityEngine;
using UnityEngine.UI;

public class mouseCursor : MonoBehaviour
{
    Camera mainCam;
    public Player_Shoot playerShoot;

    SpriteRenderer spriteRenderer;
    public BulletManager bulletManager;
    public Color colorLight, colorDark;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        mainCam = Camera.main;
        Cursor.visible = false;
        SetVisibility(false);
    }

    public void SetVisibility(bool _value)
    {
        if (spriteRenderer != null)
            spriteRenderer.enabled = _value;
    }

    void Update()
    {
        // Assigning to a Vector2 drops the camera-based Z, so the object sits at z 0.
        Vector2 MousePos = mainCam.ScreenToWorldPoint(Input.mousePosition);
        transform.position = MousePos;

        // Only rightward movement above 0.1 shows the sprite, and nothing here hides it again.
        if (Input.GetAxis("Mouse X") > .1f)
           SetVisibility(true);
    }
}
