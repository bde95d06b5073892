using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// On "Scripts": the balls in play. Losing the last one costs a life. Holds the balls' speed and
/// size factors that the caught prizes change for prizeTime seconds.
/// </summary>
public class BallsContainer : MonoBehaviour
{
    public int tiltAngle = 20;
    public float prizeTime = 8f;
    public float speedFactor = 1f;
    public float sizeFactor = 1f;

    List<GameObject> balls = new List<GameObject>();

    public void AddBallA(GameObject ball)
    {
        balls.Add(ball);
    }

    public void RemoveBall(GameObject ball)
    {
        if (balls.Remove(ball) && balls.Count == 0)
            GameManager.LoseLife();
    }

    // Turns each ball by a random angle of up to tiltAngle degrees either way.
    public void Tilt()
    {
        foreach (GameObject b in balls)
            b.GetComponent<Ball>().Turn(Random.Range(-tiltAngle, tiltAngle + 1));
    }

    // The ball prizes: DoubleSpeed, HalfSpeed and IBallSize.
    public void Catch(Prize.PrizeRole role)
    {
        string timer = role == Prize.PrizeRole.IBallSize ? "BigBalls" : "Speed";
        StopCoroutine(timer);
        StartCoroutine(timer, role == Prize.PrizeRole.HalfSpeed ? 0.5f : 2f);
    }

    IEnumerator Speed(float factor)
    {
        speedFactor = factor;
        yield return new WaitForSeconds(prizeTime);
        speedFactor = 1f;
    }

    IEnumerator BigBalls(float factor)
    {
        sizeFactor = factor;
        yield return new WaitForSeconds(prizeTime);
        sizeFactor = 1f;
    }
}
