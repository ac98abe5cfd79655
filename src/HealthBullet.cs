/*
 * Trigger object that acts either as a heal pickup (justHEalth) or as a projectile. A projectile
 * revives anything tagged Flesh through AwakeFromTheDead, gives a Player a blighted heart through
 * ApplyKrankesHerz, and breaks on Platform, optionally spawning spawnOnContact. A pickup heals the
 * player by one unless health is already full.
 */
using UnityEngine;

public class HealthBullet : MonoBehaviour {

    public bool justHEalth;
    public GameObject spawnOnContact;
    public Vector3 Disposition;
    bool justOneTime;

    HealthManager healthManager;


	// Use this for initialization
	void Start () {
        // Heals whichever HealthManager FindObjectOfType returns, not necessarily the one on the
        // colliding object.
        healthManager = FindObjectOfType<HealthManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Flesh" && !justHEalth && !justOneTime)
        {
			// Destroy only takes effect at the end of the frame, so justOneTime stops a second
			// Flesh or Player contact in the same step.
			justOneTime = true;
            if(spawnOnContact != null)
            {
                Instantiate(spawnOnContact, transform.position + Disposition, transform.rotation);
            }

            _other.SendMessage("AwakeFromTheDead");
            Destroy(gameObject);
        }

        if (_other.gameObject.tag == "Platform" && !justHEalth)
        {
            if (spawnOnContact != null)
            {
                Instantiate(spawnOnContact, transform.position, transform.rotation);
            }
            Destroy(gameObject);
        }

        if (_other.gameObject.tag == "Player" && !justOneTime)
        {
			justOneTime = true;

			if(justHEalth)
			{
                if (healthManager.Health < healthManager.MaxHealth)
                {
                    healthManager.ApplyHealth(1);
                    if (spawnOnContact != null)
                    {
                        Instantiate(spawnOnContact, transform.position, transform.rotation);
                    }

                    Destroy(gameObject);
                }
                else
                {
                  healthManager.MessageFullHealth();
					// The flag is cleared again so the pickup can still be taken once health
					// drops.
					justOneTime = false;
                }

            }
			else
			{
				_other.SendMessage("ApplyKrankesHerz");
				Destroy(gameObject);
			}

        }

    }
}
