using UnityEngine;

public class Deactivate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Once inactive, this object's own scripts stop, so activateObj must be called from elsewhere.
    /// </summary>
    public void DeactivateObj()
    {
      gameObject.SetActive(false);
    }   
    
    public void activateObj()
    {
      gameObject.SetActive(true);
    }   
}
