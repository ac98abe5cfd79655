/*
 * Aims this object at target by rotating it about z, limited to 40 degrees either side of the
 * direction the parent character faces. Both Update and LateUpdate aim, and only LateUpdate
 * records the result in eulerTemp and lastQuaternion. While StopRotate is set, both methods
 * reapply lastQuaternion, freezing the last aimed rotation.
 */
using UnityEngine;

public class RotateToPosition : MonoBehaviour {

    public bool random;
    public Vector2 Randomness;
    public Transform target;
    bool isRight;
    public UnityStandardAssets._2D.PlatformerCharacter2D character;
    public bool StopRotate;

    /// <summary>
    /// Saved at the end of each LateUpdate pass that aims.
    /// </summary>
    public Quaternion lastQuaternion;

    /// <summary>
    /// The clamped z angle read back from Unity, so it lies in 0 to 360 degrees; a clamp to -30 is
    /// stored as 330.
    /// </summary>
    float eulerTemp;

    float rotationZ;
    float sensitivityZ = 2.0f;
    void Start()
    {
        character = GetComponentInParent<UnityStandardAssets._2D.PlatformerCharacter2D>();
    }

    public float GetEulerAngle()
    {
        return eulerTemp;
    }

    public bool GetIsRight()
    {
        return isRight;
    }

    void lockedRotation()
    {
        rotationZ = gameObject.transform.localEulerAngles.z;
        if(rotationZ > 90)
        {
        }
        if(rotationZ < -90)
        {
            rotationZ = -90;
        }
        gameObject.transform.localEulerAngles = new Vector3(
            gameObject.transform.localEulerAngles.x,
            gameObject.transform.localEulerAngles.y,
            rotationZ);
        
    }

    void Update()
    {
        // The facing side picks the clamp window: around 0 when facing right, around 180 when
        // facing left.
        isRight = character.M_FacingRight();

        if(!StopRotate)
        {
            // Update and LateUpdate both aim; the LateUpdate result is the one that remains for
            // rendering.
            // With no target the difference is zero, as in LateUpdate.
            Vector3 difference = target != null ? target.position - transform.position : Vector3.zero;
            // Atan2 gives -180 to 180 degrees; a target offset of (1, 1) gives 45, which the
            // right-facing clamp cuts to 40.
            float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            if (!StopRotate)
            {
                transform.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
            }

            Vector3 eulerRot = transform.eulerAngles;
            if (isRight)
            {
                // eulerAngles reads back in 0 to 360, so 350 becomes -10 before clamping; left
                // unwrapped, 350 would clamp to 40 and point up instead of slightly down.
                if (eulerRot.z > 180)
                {
                    eulerRot.z = eulerRot.z - 360;
                }
                eulerRot.z = Mathf.Clamp(eulerRot.z, -40, 40);
            }
            else
            {
                // 180 sits mid-window, so no wrap is needed: a target straight up (90) clamps to
                // 140, and one down-left (-135, read back as 225) clamps to 220.
                eulerRot.z = Mathf.Clamp(eulerRot.z, 180 - 40, 180 + 40);
            }
            transform.eulerAngles = eulerRot;
        }

        if(StopRotate)
        {
            // Pins the rotation saved by the last aiming LateUpdate.
            transform.rotation = lastQuaternion;
        }
    }

    void LateUpdate()
    {
        if (!StopRotate)
        {
            isRight = character.M_FacingRight();

            Vector3 difference = Vector3.zero;
            if (target != null)
            {
                difference = target.position - transform.position;
            }


            float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(rotZ, Vector3.forward);


            if (isRight)
            {
                Vector3 eulerRot = transform.eulerAngles;
                if (eulerRot.z > 180)
                {
                    eulerRot.z = eulerRot.z - 360;
                }
                eulerRot.z = Mathf.Clamp(eulerRot.z, -40, 40);
                transform.eulerAngles = eulerRot;
            }
            else
            {
                Vector3 eulerRot = transform.eulerAngles;
                eulerRot.z = Mathf.Clamp(eulerRot.z, 180 - 40, 180 + 40);
                transform.eulerAngles = eulerRot;

            }

            // Read after writing back, so the value is in Unity's 0 to 360 form.
            eulerTemp = transform.eulerAngles.z;
            lastQuaternion = transform.rotation;
        } else
        {
            transform.rotation = lastQuaternion;
        }






    }
}
