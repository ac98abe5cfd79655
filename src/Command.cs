/*
 * Issues squad commands from a gamepad. The right stick places the Line marker up to 3 units from
 * this object. Releasing the right bumper sends every unit a destination and state 1. Pressing the
 * left bumper sends every unit state 2.
 */
using UnityEngine;

public class Command : MonoBehaviour
{
    public Transform Line;
    Vector3 LinePosition;

    int Soldiers;

    public Transform[] Units;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float HorizontalCommand = Input.GetAxis("Rightstick Horizontal");
        float VerticalCommand = Input.GetAxis("Rightstick Vertical");
        float Distance = 3.0f;
        LinePosition = new Vector3(transform.position.x + HorizontalCommand * Distance, transform.position.y + VerticalCommand * Distance, 0.0f);
        Line.position = LinePosition;

        if (Input.GetButtonDown("Right Bumper"))
        {

        }

        if (Input.GetButtonUp("Right Bumper"))
        {
            CreateFormation(Units.Length, 1.0f);
        }

        if (Input.GetButtonDown("Left Bumper"))
        {
            Regroup();
        }
    }

    void Regroup()
    {
        // SendMessage calls ChangeState on each unit's object, with 2 as the argument.
        for (int i = 0; i < Units.Length; i++)
        {
            Units[i].SendMessage("ChangeState", 2);
        }
    }

    /// <summary>
    /// Units in the first half form a row starting at Line.position and spaced _width apart. The
    /// rest form a second row one unit lower, whose offsets restart at 0. With 5 units, 5 / 2 = 2,
    /// so indices 0 and 1 sit at x offsets 0 and 1, and indices 2, 3 and 4 sit at 0, 1 and 2 on the
    /// lower row.
    /// </summary>
    void CreateFormation(int _Soldiers, float _width)
    {
        int AlignRight = 0;
        for (int i = 0; i < Units.Length; i++)
        {
            if (i >= Units.Length / 2)
            {
                Units[i].SendMessage("SetDestinationPos", Line.position + new Vector3(AlignRight * _width, -1.0f, 0.0f));
                AlignRight += 1;
            }
            else
            {
                Units[i].SendMessage("SetDestinationPos", Line.position + new Vector3(i * _width, 0.0f, 0.0f));
            }
            Units[i].SendMessage("ChangeState", 1);
        }
    }
}
