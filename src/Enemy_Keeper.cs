/*
 * Plays an attack whenever the sensor box detects the player while in state 0. ApplyKrankesHerz
 * shows the KrankesHerzAufSpieß object, sets state 2 so the attack check no longer passes, plays
 * the LetThemPass animation and disables the lance hitbox and the Hindernis collider.
 */
using UnityEngine;

public class Enemy_Keeper : MonoBehaviour
{
    int States;
    public SensorBox sensorBox;
    public GameObject KrankesHerzAufSpieß;
    public Animator animator;
    public BoxCollider2D HitBoxOfLance;
    public BoxCollider2D Hindernis;

    void Start()
    {
        KrankesHerzAufSpieß.SetActive(false);
    }

    void Update()
    {
        if (sensorBox.PlayerDetected && States == 0)
        {
            animator.SetTrigger("Attack");
        }
        else
        {
            // Clears a pending trigger as soon as the condition fails, so a stored attack cannot
            // fire later.
            animator.ResetTrigger("Attack");
        }
    }

    public void ApplyKrankesHerz()
    {
        KrankesHerzAufSpieß.SetActive(true);
        States = 2;
        animator.SetBool("LetThemPass", true);
        HitBoxOfLance.enabled = false;
        Hindernis.enabled = false;
    }
}
