using UnityEngine;

/// <summary>
/// Casts two horizontal rays each frame, from ScanPosUp and ScanPosDown, in the facing direction.
/// DetectCollision and DetectPlayer hold the results for other components to read.
/// </summary>
public class AI_Sensors : MonoBehaviour
{
    public float ScanLengthEnvironment;
    public float ScanLengthEnemy;
    [SerializeField] private LayerMask WhatIsGround;
    [SerializeField] private LayerMask WhatIsEnemy;

    private Enemy_Manager enemyManager;

    //Debug Rays
    public TextMesh textMeshDebug;
    public TextMesh textMeshDebugEnemy;
    public TextMesh textMeshState;

    //Enemy Ray Transform
    public Transform ScanPosUp;
    public Transform ScanPosDown;

    bool LookRight;
    public bool DetectCollision;
    public bool DetectPlayer;

    void Start()
    {
        //Hier werden die Scripts initiat
        enemyManager = GetComponent<Enemy_Manager>();

    }

    void Update()
    {
        //Der State des Enemys wird grafisch dargestellt
        textMeshState.text = "State: " + enemyManager.GetState();

        //Look Direction wird vom Enemy_Manager übernommen
        LookRight = enemyManager.GetLookRight();

        // Order matters: LookRight is copied from Enemy_Manager first, so this frame's rays use
        // the current facing.
        DrawDebugRays();    //Make Debug Rays
        ScanEnvironment();  //Überprüft ob eine Wand vor ihm ist
        ScanForPlayer();    //Überprüft ob er den Player sieht
    }

    /// <summary>
    /// Ein paar Debug Rays um zu sehen was die Enemy sehen und wo er Abgründe spürt ;)
    /// </summary>
    void DrawDebugRays()
    {
        //Hindernis erkennung
        if (LookRight)
        {
            // Scene view only. Both debug rays use ScanLengthEnvironment, even where the player
            // scan uses ScanLengthEnemy.
            Debug.DrawRay(ScanPosUp.position, new Vector2(ScanLengthEnvironment, 0), Color.green);
        }
        else
        {
            Debug.DrawRay(ScanPosUp.position, new Vector2(-ScanLengthEnvironment, 0), Color.green);
        }

        //Abgrund erkennung
        if (LookRight)
        {
            Debug.DrawRay(ScanPosDown.position, new Vector2(ScanLengthEnvironment, 0), Color.yellow);
        }
        else
        {
            Debug.DrawRay(ScanPosDown.position, new Vector2(-ScanLengthEnvironment, 0), Color.yellow);
        }
    }

    /// <summary>
    /// Hier wird die Wand erkennung verwandelt
    /// </summary>
    void ScanEnvironment()
    {
        // A hit counts only if the nearest collider on WhatIsGround is tagged "Platform". A closer
        // collider with another tag makes the result false.
        bool sawUp = ScanProcess(ScanPosUp, WhatIsGround, "Platform", ScanLengthEnvironment);
        bool sawDown = ScanProcess(ScanPosDown, WhatIsGround, "Platform", ScanLengthEnvironment);

        textMeshDebug.text = "Env(U/D): " + sawUp + " / " + sawDown;


        // Either ray hitting is enough.
        if (sawUp || sawDown)
        {
            DetectCollision = true;
        }
        else
        {
            DetectCollision = false;
        }
    }

    /// <summary>
    /// Ray erstellung und prüfung ob etwas gefunden wurde
    /// </summary>
    /// <param name="_position"></param>
    /// <param name="_layerMask"> zu welchem LayerMask soll geschossen werden</param>
    /// <param name="_checkFor"> nach welchem Tag soll geprüft werden</param>
    /// <param name="_scanLenght"> wie weit es geht / Reichweite des Rays</param>
    /// <returns></returns>
    bool ScanProcess(Transform _position, LayerMask _layerMask, string _checkFor, float _scanLenght)
    {
        //Mehr oder weniger nur für die Ray Erstellung zuständig
        RaycastHit2D hit;

        // Raycast returns only the first collider within the mask and length.
        if (LookRight)
        {
            hit = Physics2D.Raycast(_position.position, Vector2.right, _scanLenght, _layerMask);
        }
        else
        {
            hit = Physics2D.Raycast(_position.position, Vector2.left, _scanLenght, _layerMask);
        }

        // No hit and a hit with the wrong tag both give false.
        if (hit.collider != null)
        {
            if (hit.collider.tag == _checkFor)
            {
                return true;
            }
        }
        else
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// hier wird der Player erkennung berechnet
    /// </summary>
    void ScanForPlayer()
    {
        //das selbe wie oben nur für Enemy layer
        bool sawUp = ScanProcess(ScanPosUp, WhatIsEnemy, "Player", ScanLengthEnemy);
        // The player is seen only if its collider is on a WhatIsEnemy layer and tagged "Player".
        bool sawDown = ScanProcess(ScanPosDown, WhatIsEnemy, "Player", ScanLengthEnemy);

        textMeshDebugEnemy.text = "Player(U/D): " + sawUp + " / " + sawDown;

        if (sawUp || sawDown)
        {
            DetectPlayer = true;
        }
        else
        {
            DetectPlayer = false;
        }
    }
}
