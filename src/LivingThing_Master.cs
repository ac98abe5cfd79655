/*
 * A living thing whose every hit also deactivates its linked spawner, together with all enemies
 * that spawner tracks.
 */
using UnityEngine;

public class LivingThing_Master : LivingThing
{
    public EnemySpawn enemySpawn;

    public override void Update()
    {
        base.Update();
    }

    public override void ApplyDamage(Vector3 _PosDamage)
    {
        base.ApplyDamage(_PosDamage);
        enemySpawn.KillSlaves();
    }
}
