/*
 * Finds the player's character in Awake under the scene path "Player_1/Character", and exposes its
 * position, its grounded state and the direction to it. While FlipTowardsPlayer is set, Update
 * flips the linked platformerCharacter2D each frame so that it faces the player.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class Enemy_FindPlayer : MonoBehaviour
{
    public bool FlipTowardsPlayer;
    /// <summary>
    /// The character that gets flipped, set in the inspector; playerCharacter2D is the player's own
    /// character.
    /// </summary>
    public PlatformerCharacter2D platformerCharacter2D;
    PlatformerCharacter2D playerCharacter2D;
    Transform PlayerPos;
    // Use this for initialization
    void Awake()
    {
        FindPlayer();
    }
    /// <summary>
    /// Gets player is grounded, for example for the Assassin
    /// </summary>
    /// <returns></returns>
    public bool GetPlayerIsGrounded()
    {
        return playerCharacter2D.m_Grounded;
    }
    public Vector3 GetPlayerPos()
    {
        return PlayerPos.position;
    }

    public Vector3 GetDirectionToPlayer()
    {
        // Not normalised: the length equals the distance, and the vector points from this object
        // to the player.
        return PlayerPos.position - transform.position;
    }
    // Update is called once per frame
    void Update()
    {
        if (FlipTowardsPlayer)
        {
            // When both share the same x, neither check holds and the facing stays as it is.
            if (PlayerPos.position.x < transform.position.x && platformerCharacter2D.M_FacingRight())
            {
                platformerCharacter2D.Flip();
            }
            if (PlayerPos.position.x > transform.position.x && !platformerCharacter2D.M_FacingRight())
            {
                platformerCharacter2D.Flip();
            }
        }

    }



    void FindPlayer()
    {
        PlayerPos = GameObject.Find("Player_1/Character").GetComponent<Transform>();
        playerCharacter2D = GameObject.Find("Player_1/Character").GetComponent<PlatformerCharacter2D>();
    }


}
