/*
 * When the target-tagged object hits this one, its velocity is replaced with a speed-10 bounce in
 * a random upward direction.
 */
using UnityEngine;

public class Prickle : MonoBehaviour
{
    private const float BOUNCE_SPEED = 10f;

    [SerializeField]
    private string targetTagName = "Sphere";

    private void OnCollisionEnter2D(Collision2D collision)
    {
        var collisionGameObject = collision.collider.gameObject;

        if (!collisionGameObject.CompareTag(targetTagName))
        {
            return;
        }

        // A range of 30 to 150 degrees keeps the bounce in the upper half: 90 gives (0, 10), and
        // 30 gives about (8.66, 5).
        var angleByDegree = Random.Range(30f, 150f);
        var angleByRadian = angleByDegree * Mathf.Deg2Rad;

        var velocityX = Mathf.Cos(angleByRadian) * BOUNCE_SPEED;
        var velocityY = Mathf.Sin(angleByRadian) * BOUNCE_SPEED;

        var rb = collisionGameObject.GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(velocityX, velocityY);
    }
}
