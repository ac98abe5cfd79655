/*
 * Spawns a copy of ObjectToCreate at this object's position and rotation when CreateElement is
 * called.
 */
using UnityEngine;

public class CreateWhenDestroyed : MonoBehaviour
{
    public Rigidbody2D ObjectToCreate;
    
    public void CreateElement()
    {
        Instantiate(ObjectToCreate,transform.position,transform.rotation);
    }
}
