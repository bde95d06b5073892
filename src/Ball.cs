using UnityEngine;
using System.Collections;

/// <summary>
/// On the ball prefab (tag "Ball", layer Balls, dynamic Rigidbody2D with gravity 0, CircleCollider2D).
/// Launched by Move at a speed set by the difficulty and BallsContainer's speed factor, it keeps
/// that speed while it bounces. On fire it is a "FireBall" on layer FireBalls, which does not
/// collide with bricks, so it breaks the bricks it overlaps itself and flies on.
/// </summary>
public class Ball : MonoBehaviour
{
    public float easySpeed = 7f;
    public float mediumSpeed = 9f;
    public float hardSpeed = 11f;
    public float fireTime = 5f;
    public float cloneAngle = 30f;
    // The prefab's scale, kept by clones (Instantiate copies it) so size prizes scale from it.
    public Vector3 baseScale;

    Rigidbody2D body;
    BallsContainer ballsContainer;
    bool launched;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        ballsContainer = GameObject.Find("Scripts").GetComponent<BallsContainer>();
        if (baseScale.x == 0f) baseScale = transform.localScale;
    }

    float Speed()
    {
        float s = GameManager.difficulty == GameManager.Difficulty.Easy ? easySpeed
            : GameManager.difficulty == GameManager.Difficulty.Medium ? mediumSpeed : hardSpeed;
        return s * ballsContainer.speedFactor;
    }

    float Angle()
    {
        return System.MathF.Atan2(body.velocity.y, body.velocity.x) * Mathf.Rad2Deg;
    }

    // Launches the ball towards angle degrees (0 right, 90 up).
    public void Move(float angle)
    {
        float r = angle * Mathf.Deg2Rad;
        body.velocity = new Vector2(System.MathF.Cos(r), System.MathF.Sin(r)) * Speed();
        launched = true;
    }

    public void Turn(float degrees)
    {
        if (launched) Move(Angle() + degrees);
    }

    public void AddForce(Vector3 force)
    {
        body.AddForce(force);
    }

    public void setOnFire(bool on)
    {
        gameObject.tag = on ? "FireBall" : "Ball";
        gameObject.layer = LayerMask.NameToLayer(on ? "FireBalls" : "Balls");
        StopCoroutine("FireOut");
        if (on) StartCoroutine("FireOut");
    }

    IEnumerator FireOut()
    {
        yield return new WaitForSeconds(fireTime);
        setOnFire(false);
    }

    public void Clone(int n)
    {
        for (int i = 1; i <= n; i++)
        {
            GameObject b = (GameObject)Instantiate(gameObject, transform.position, Quaternion.identity);
            ballsContainer.AddBallA(b);
            Ball ball = b.GetComponent<Ball>();
            ball.setOnFire(CompareTag("FireBall"));
            ball.Move(Angle() + cloneAngle * i);
        }
    }

    void FixedUpdate()
    {
        transform.localScale = baseScale * ballsContainer.sizeFactor;
        if (!launched) return;
        Move(Angle());
        if (CompareTag("FireBall"))
        {
            float radius = GetComponent<CircleCollider2D>().radius * transform.localScale.x;
            foreach (Collider2D c in Physics2D.OverlapCircleAll(transform.position, radius, 1 << LayerMask.NameToLayer("Bricks")))
                c.gameObject.SendMessage("decideWhatToDo", gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Kill"))
        {
            ballsContainer.RemoveBall(gameObject);
            Destroy(gameObject);
        }
    }
}
