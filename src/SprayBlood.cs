/*
 * On start, spawns Anzahl projectiles, one every Time seconds. Each is rotated i times Winkel
 * degrees clockwise and pushed along its up axis with impulse Speed. Afterwards the object
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SprayBlood : MonoBehaviour
{
	[SerializeField]
	private Rigidbody2D projectile;
	[SerializeField]
	private float Winkel;
	[SerializeField]
	private float Anzahl;
	[SerializeField]
	private float Speed;
	[SerializeField]
	private float Time;
	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(Spray());
	}

	// Update is called once per frame
	void Update()
	{

	}

	IEnumerator Spray()
    {
        // E.g. Anzahl 3 and Winkel 30 give angles 0, 30 and 60; the first shot also waits Time
        // seconds.
        for (int i = 0; i < Anzahl; i++)
        {
			yield return new WaitForSeconds(Time);
			CreateBullet(transform.position, Speed, i*Winkel);
		}
		Destroy(gameObject);
    }

	void CreateBullet(Vector3 Pos, float _speed, float _degree)
	{
		Rigidbody2D bullet = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, _degree * -1)));
		bullet.AddForce(bullet.transform.up * _speed, ForceMode2D.Impulse);
	}
}
