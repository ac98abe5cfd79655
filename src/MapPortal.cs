/*
 * Teleports the player to a linked transform on trigger contact and moves the camera to a fixed
 * world position, not one relative to the destination.
 */
using UnityEngine;

public class MapPortal : MonoBehaviour
{
    public Transform PlayerPos;
    public Transform CameraPos;
    public Vector3 NewCameraPos;
    public Transform LinkedPosition;

    private void Start()
    {
    }

    private void SetToNewPos()
    {
        PlayerPos.position = LinkedPosition.position;
        CameraPos.position = NewCameraPos;
    }

    private void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player")
        {
            SetToNewPos();
        }
    }
}
