/*
 * Handles per-frame keyboard input for a mounted player. K fires through the linked ShootBullet,
 * and holding D or A drives the animator's AimRight and AimLeft bools. A fresh S press with
 * neither held triggers SwordAttack, and otherwise both aim bools are cleared. Start stores the
 * starting height in Y_Ground.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerOnHorse : MonoBehaviour
{
    public bool CanJump;
    public GameObject ShoottingArm;
    public ShootBullet shootBullet;
    public Animator animator;

    bool AimRight;
    bool AimLeft;

    float Y_Ground;
    // Start is called before the first frame update
    void Start()
    {
        Y_Ground = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {

        if(Input.GetKeyDown(KeyCode.K))
        {
            shootBullet.ShootBasedOnType();
        }

        // D takes priority when both D and A are held. S is checked only when neither is held, and
        // on that frame the aim bools keep their previous values.
        if (Input.GetKey(KeyCode.D))
        {
            animator.SetBool("AimRight", true);
            animator.SetBool("AimLeft", false);
        }
        else if (Input.GetKey(KeyCode.A))
        {
            animator.SetBool("AimRight", false);
            animator.SetBool("AimLeft", true);
        }
        else if(Input.GetKeyDown(KeyCode.S))
        {
            animator.SetTrigger("SwordAttack");
        }
        else
        {
            animator.SetBool("AimRight", false);
            animator.SetBool("AimLeft", false);
        }
    }

    bool MoveUp;
    string _attackInput;
    string _aimInput;
    /// <summary>
    /// Only waits one second before ending.
    /// </summary>
    IEnumerator JumpWithHorse()
    {
        yield return new WaitForSeconds(1);
    }
}
