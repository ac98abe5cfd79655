/*
 * Maps an entry index to a spawn position. Index 0 gives the left point, 1 the right point, 2 the
 * extra point, and 3 to 5 the optional extra points 2 to 4. An unset optional point, or any other
 * index, falls back to the left entry point.
 */
using UnityEngine;

public class LevelEnter : MonoBehaviour
{
    public Transform EntryPoint_Left;
    public Transform EntryPoint_Right;
    public Transform EntryPoint_Extra;

    public Transform EntryPoint_Extra2;
    public Transform EntryPoint_Extra3;
    public Transform EntryPoint_Extra4;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public Vector3 EnterLevel(int _point)
    {
        if(_point == 0)
        {
            return EntryPoint_Left.position;
        }
        if (_point == 1)
        {
            return EntryPoint_Right.position;
        }
        // Index 2 has no null check, so EntryPoint_Extra must be assigned whenever 2 is passed.
        if (_point == 2)
        {
            return EntryPoint_Extra.position;
        }
        if(_point == 3)
        {
            // Example: _point 3 with EntryPoint_Extra2 unassigned returns
            // EntryPoint_Left.position.
            if(EntryPoint_Extra2 != null)
            {
                return EntryPoint_Extra2.position;
            }
            return EntryPoint_Left.position;
        }
        if (_point == 4)
        {
            if (EntryPoint_Extra3 != null)
            { 
                return EntryPoint_Extra3.position;
            }
            return EntryPoint_Left.position;
        }
        if (_point == 5)
        {
            if (EntryPoint_Extra4 != null)
            {
                return EntryPoint_Extra4.position;
            }
            return EntryPoint_Left.position;
        }
        return EntryPoint_Left.position;
    }
}
