/*
 * Enemy that loses health per hit and is destroyed at zero or below.
 */
using UnityEngine;

public class EnemyDood : ThingsGolemCaresAbout
{
    public int health = 10;

    public void TakeDamage(int damage) {
        health -= damage;
        if (health <= 0) {
            Destroy(gameObject);
        }
    }
}
