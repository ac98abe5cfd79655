/*
 * Mirrors this object's local X offset to match the character's facing: the offset captured in
 * Start is used as is when facing right and negated when facing left.
 */
using UnityEngine;

public class BugFix_BulletSpawnMirror : MonoBehaviour
{
    public UnityStandardAssets._2D.PlatformerCharacter2D platformerCharacter2D;
    private Vector3 localPosition;

    private void Start()
    {
        localPosition = transform.localPosition;
    }
    private void Update()
    {
        if(platformerCharacter2D.M_FacingRight())
        {
            transform.localPosition = localPosition;
        }
        else
        {
            transform.localPosition = new Vector3(localPosition.x * -1, localPosition.y, localPosition.z); 
        }
    }
}
