/*
 * Blows a segmented worm apart piece by piece. Each segment, in array order and after a random
 * pause, is swapped for a flung flesh chunk with the same sprite and a blood burst, then a last
 * burst removes the whole object. The U key starts it for testing.
 */
using System.Collections;
using UnityEngine;

public class WormDestroyer : MonoBehaviour {

    public Rigidbody2D ThrowAwayFlesh;
    public Rigidbody2D BloodExplosion;

    public SpriteRenderer[] WurmElemente;

    float RandomLenght = 0.5f;
    bool isDestroying;

    private CentralSoundEffects centralSoundEffects;

    // Use this for initialization
    void Start () {
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.U))
        {
           KillWormElements();
        }
	}

    public void RandomShaking()
    {
        for(int i = 0; i<WurmElemente.Length;i++)
        {
             // Segments are spaced evenly along x, 0.5 apart, e.g. segment 3 sits at 1.5, while y
             // is kept and z is set to 0.
             float position = RandomLenght * i;
             WurmElemente[i].transform.localPosition = new Vector3(position, WurmElemente[i].transform.localPosition.y, 0);
        }
    }

    public void KillWormElements()
    {
        // A destruction already running is not started a second time.
        if (!isDestroying)
        {
            isDestroying = true;
            StartCoroutine("DestructionOfWorm");
        }
    }

    IEnumerator DestructionOfWorm()
    {

        for(int i = 0; i < WurmElemente.Length; i++)
        {

            // Five segments take 2 to 4 seconds in total before the final half-second pause.
            yield return new WaitForSeconds(Random.Range(0.4f,0.8f));
            centralSoundEffects.PlayExplosionSound();
            Rigidbody2D clone = Instantiate(ThrowAwayFlesh, WurmElemente[i].transform.position, Quaternion.identity);

            clone.GetComponent<SpriteRenderer>().sprite = WurmElemente[i].sprite;
            // The int overload of Range gives an impulse strength of 10 to 29, in a random
            // direction of length up to 1.
            clone.AddForce(Random.insideUnitCircle * Random.Range(10,30), ForceMode2D.Impulse);

            Instantiate(BloodExplosion, WurmElemente[i].transform.position, Quaternion.identity);
            WurmElemente[i].enabled = false;

        }

        yield return new WaitForSeconds(0.5f);
        centralSoundEffects.PlayExplosionSound();

        Instantiate(BloodExplosion, transform.position, Quaternion.identity);
        Destroy(transform.gameObject);
    }
}
