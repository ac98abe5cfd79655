/*
 * A soldier with two movement states set by ChangeState. In state 2 it follows Target until it is
 * within a random distance of 0.5 to 2. In state 1 it walks to DestinationPos, and any other value
 * leaves it standing. Shots are projectiles rotated by a given angle and pushed along their local
 * up axis.
 */
using UnityEngine;

public class Musketeer : MonoBehaviour
{
    public Transform Target;
    public Vector3 DestinationPos;
    public float angle, fireRate;
    public Transform PlayerPos;
    public Rigidbody2D projectile;
    private float nextFire;
    private float speed = 2f;
    private float distanceToPlayer = 1f;

    int State = 2;//1 - Attack 2-Followplayer    3-Marching

    void Start()
    {
        distanceToPlayer = Random.Range(.5f, 2f);

    }

    void Update()
    {
        if (State == 2)
        {
            FollowCommander();
        }
        if (State == 1)
        {
            MoveTowardPosition();
        }


        // Releasing button "A" fires near −90° with an offset of −3 to 2 degrees, because the int
        // overload of Random.Range excludes its upper bound.
        if (Input.GetButtonUp("A"))
        {
            int random = Random.Range(-3, 3);
            CreateBullet(transform.position, 1, 1, -90 + random);
        }
    }

    public void ShootMusket()
    {
        CreateBullet(transform.position, 1, 1, -90);
    }

    public void ChangeState(int _newState)
    {
        State = _newState;
    }

    public void SetDestinationPos(Vector3 newDestinationPos)
    {
        DestinationPos = newDestinationPos;
    }

    void MoveTowardPosition()
    {
        // Moves at 2 units per second; the Vector2 step drops Z, so the soldier ends up at z 0.
        transform.position = Vector2.MoveTowards(transform.position, DestinationPos, speed * Time.deltaTime);

    }
    void FollowCommander()
    {
        if (Vector2.Distance(transform.position, Target.position) > distanceToPlayer)
        {
            transform.position = Vector2.MoveTowards(transform.position, Target.position, speed * Time.deltaTime);
        }
    }
    void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {
        // The degree is negated, so −90 becomes +90 about Z; Unity rotates counterclockwise, so
        // the projectile's up then points along −X.
        Rigidbody2D projectileHelp = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, _degree * -1f)));
        projectileHelp.AddForce(projectileHelp.transform.up * _speed, ForceMode2D.Impulse);
    }

    void GetShootDir()
    {
        Vector3 targetPos = PlayerPos.position;
        Vector3 dir = targetPos - this.transform.position;
        // Vector3.Angle is unsigned, from 0 to 180, so targets tilted the same amount above and
        // below give the same angle.
        angle = Vector3.Angle(transform.right, dir);



    }
}
