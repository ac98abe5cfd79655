/*
 * Moves the object on a circle of Radius around the target's position as captured at Start, or
 * around its own starting position if no target is set.
 */
using UnityEngine;

public class Enemy_CircleAround : MonoBehaviour
{
    private Vector2 _centre;
    [SerializeField] private float _angle;
    public Transform target;
    private float RotateSpeed = 2f;
    public float Radius = 4f;

    private void Start()
    {
        if (target == null)
        {
            target = transform;
        }
        _centre = target.position;
    }

    private void Update()
    {
        _angle += RotateSpeed * Time.deltaTime;

        // With sin for x and cos for y, angle 0 puts the object directly above the centre, and a
        // rising angle moves it clockwise at RotateSpeed radians per second.
        var offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
        transform.position = _centre + offset;
    }
}
