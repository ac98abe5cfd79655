using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoonKingIntro : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartingPhase());
    }

    /// <summary>
    /// Runs once from Start and ends after a one-second wait.
    /// </summary>
    IEnumerator StartingPhase()
    {
        yield return new WaitForSeconds(1f);
    }


}
