/*
 * Fires a cannon when it gets an ApplyDamage message, such as SwordSlash sends, then blocks
 * further shots and hides the Zünder object for reloadTime seconds.
 */
using UnityEngine;
using System.Collections;

public class TriggerCanon : MonoBehaviour {

    private bool CanShoot = true;

    public ShootBullet shootBullet;

    public Animator animatorForCanon;
    public Animator animatorForArtillerist;

    public float reloadTime;

    public GameObject Zünder;

    public SimpleAnimation HitEffect;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void ApplyDamage(Vector3 _PosDamage)
    {
        // The damage vector is ignored, so any hit fires, but only while the cannon is not
        // reloading.
        if (shootBullet != null && CanShoot)
        {
            if (animatorForCanon != null)
            {
                // The hit effect plays only when a cannon animator is assigned.
                HitEffect.PlayAnimation(false, 0);
                animatorForCanon.SetTrigger("Shoot");
            }

            if(animatorForArtillerist != null)
            {
                animatorForArtillerist.SetTrigger("Reload");
            }

            shootBullet.Shoot();
            StartCoroutine("CalculateReload");
        }

    }

    IEnumerator CalculateReload()
    {
        // This is set before the wait, so hits during the delay do nothing.
        CanShoot = false;
        Zünder.SetActive(false);
        yield return new WaitForSeconds(reloadTime);
        Zünder.SetActive(true);
        CanShoot = true;
    }


}
