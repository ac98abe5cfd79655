/*
 * Switches from StandardAnim to SecondAnim once the watched object is destroyed or unassigned;
 * isSet makes the switch run once, so later changes to either animation stay in place.
 */
using UnityEngine;

public class ChangeSimpleAnimWhenNotExist : MonoBehaviour
{
    public GameObject IfExistPlayAnimOne;
    public SimpleAnimation StandardAnim;
    public SimpleAnimation SecondAnim;

    private bool isSet;

    private void Start()
    {
        StandardAnim.enabled = true;
        SecondAnim.enabled = false;
    }

    private void Update()
    {
        if(IfExistPlayAnimOne == null)
        {
            if(!isSet)
            {
                StandardAnim.enabled = false;
                SecondAnim.enabled = true;
                isSet = true;
            }
        }
    }
}
