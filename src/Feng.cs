using UnityEngine;

/// <summary>
/// Monsoon wind gust. SetCenterPos starts it at a point some way from the player; it then sweeps
/// toward where the player stood while circling round its moving centre, and after LifeTime seconds
/// it hides and goes back to GameManager.SpecialPool for a later gust.
/// </summary>
public class Feng : MonoBehaviour
{
    private const float LifeTime = 10f;
    /// <summary>
    /// Units per second along the sweep; with gusts starting 50 to 54 units away, a gust crosses
    /// the player's spot before it ends.
    /// </summary>
    private const float MoveSpeed = 6f;
    private const float CircleRadius = 2f;
    /// <summary>
    /// Radians per second round the centre.
    /// </summary>
    private const float CircleSpeed = 3f;

    private Vector3 center;
    private Vector3 moveDir;
    private float time;

    public void SetCenterPos(Vector3 center, Vector3 playerPos)
    {
        this.center = center;
        moveDir = playerPos - center;
        moveDir.y = 0;
        moveDir = moveDir.normalized;
        time = 0;
        transform.position = center;
        // Pooled gusts wait inactive.
        gameObject.SetActive(true);
    }

    void Update()
    {
        time += Time.deltaTime;
        center += moveDir * MoveSpeed * Time.deltaTime;
        transform.position = center + new Vector3(Mathf.Cos(time * CircleSpeed), 0, Mathf.Sin(time * CircleSpeed)) * CircleRadius;
        if (time >= LifeTime)
        {
            gameObject.SetActive(false);
            if (!GameManager.Instance.SpecialPool.Contains(gameObject))
            {
                GameManager.Instance.SpecialPool.Add(gameObject);
            }
        }
    }
}
