/*
 * Keeps this object factor units ahead of the character on the side it faces, at its Y and Z; e.g.
 * factor 2 at x 10 gives 12 facing right, 8 facing left.
 */
using UnityEngine;

public class CameraPosOnPlayer : MonoBehaviour
{
    public float factor;
    public UnityStandardAssets._2D.PlatformerCharacter2D characterController;

    private void Start()
    {
    }

    private void Update()
    {
        if (characterController.M_FacingRight())
        {
            transform.position = Vector3.right * factor + characterController.transform.position;
        }
        else
        {
            transform.position = Vector3.right * -factor + characterController.transform.position;
        }
    }
}
