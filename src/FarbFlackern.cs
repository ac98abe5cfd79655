/*
 * Makes a group of sprites flicker by setting all of them to Dark, then all to Light, each for
 * flackerTime seconds, repeating for as long as the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FarbFlackern : MonoBehaviour
{
    public Color Light;
    public Color Dark;

    public SpriteRenderer[] FlackerElements;
    public float flackerTime;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FlackerBeat());
    }

    IEnumerator FlackerBeat()
    {
        for (int i = 0; i < FlackerElements.Length; i++)
        {
            FlackerElements[i].color = Dark;
        }
        yield return new WaitForSeconds(flackerTime);
        for (int i = 0; i < FlackerElements.Length; i++)
        {
            FlackerElements[i].color = Light;
        }
        yield return new WaitForSeconds(flackerTime);
        // Each cycle starts a new coroutine instead of looping, so the flicker never stops.
        StartCoroutine(FlackerBeat());
    }
}
