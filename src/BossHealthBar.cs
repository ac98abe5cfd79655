/*
 * Shrinks the bar to the HP fraction and shifts it left by half the lost width; e.g. HP 50, maxHP
 * 100 and Width 4 give scale 0.5 and x −1.
 */
using UnityEngine;

public class BossHealthBar : MonoBehaviour
{
    public float Width;
    public int HP;
    public int maxHP;
    SpriteRenderer spriteRenderer;
    private float maxSize = 100f;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }


    public void UpdateHealthBarPos()
    {
        if (HP < 0)
        {
            HP = 0;
        }

        Vector3 scale = transform.localScale;
        scale.x = (float)HP / maxHP;
        transform.localScale = scale;

        Vector3 pos = transform.localPosition;
        pos.x = Width / 2 * scale.x - Width/2;
        transform.localPosition = pos;



    }

}
