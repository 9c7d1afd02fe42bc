using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ball's flight, moved by its own Update while enabled. Vertical motion is scaled by the
/// direction, so a bowled ball (direction -1, gravity 0.8) drops by velocity.y * t + gravity * t * t / 2
/// as GameManager.throwBall solves it, and bounces up at the base position. A hit ball scores by
/// where it reaches the boundary or lands.
/// </summary>
public class Ball : MonoBehaviour
{
    public Vector2 screenHorizontalBoundaries;
    public float run_6_pos;
    public float run_4_pos;
    public float run_3_pos;
    public GameObject pathMarker;
    public Transform pathContainer;

    Vector2 velocity;
    float gravity;
    float direction = 1;
    float basePosition;
    float updateTime;
    Vector3 startPosition;
    Vector3 handPosition;
    bool saveBallPath;
    int currentBallIndex;
    List<GameObject> pathMarkers = new List<GameObject>();

    void Awake()
    {
        handPosition = transform.position;
        enabled = false;
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        updateTime += deltaTime;
        velocity.y += gravity * deltaTime;
        Vector3 position = transform.position;
        position.x += velocity.x * deltaTime;
        position.y += direction * velocity.y * deltaTime;
        transform.position = position;
        if (saveBallPath)
        {
            GameObject marker = Instantiate(pathMarker, pathContainer);
            marker.name = "path_" + currentBallIndex;
            marker.transform.position = position;
            pathMarkers.Add(marker);
        }

        GameManager gameManager = GameManager.getInstance();
        if (direction < 0 && position.y <= basePosition)
        {
            // The bounce mirrors the fall at half the speed: the ball rises, slowing down.
            direction = 1;
            gravity = -gravity;
            velocity.y *= 0.5f;
        }
        else if (gameManager.getGameState() == GameManager.GameState.GAME_STATE_UPDDATE_FIELD_BALL)
        {
            if (position.x >= screenHorizontalBoundaries.x)
            {
                onBallScored(position.y > run_6_pos ? 6 : position.y > run_4_pos ? 4 : 3);
            }
            else if (velocity.y < 0 && position.y <= basePosition)
            {
                float distance = position.x - startPosition.x;
                onBallScored(distance > (screenHorizontalBoundaries.x - startPosition.x) / 2 ? 2 : 1);
            }
        }
        else if (!gameManager.canBallHitWicket && velocity.y < 0 && position.y <= startPosition.y)
        {
            // Knocked up by the stumps, the ball has fallen back.
            enabled = false;
            gameManager.onWicketAnimationCompleted();
        }
    }

    void onBallScored(int runs)
    {
        enabled = false;
        GameManager.getInstance().onRunsScored(runs);
    }

    public float getUpdateTime()
    {
        return updateTime;
    }

    public void setBallVelocity(Vector2 newVelocity)
    {
        velocity = newVelocity;
        startPosition = transform.position;
    }

    public void setGravity(float newGravity)
    {
        gravity = newGravity;
    }

    public void setBallDirection(float newDirection)
    {
        direction = newDirection;
    }

    public void setBasePosition(float y)
    {
        basePosition = y;
    }

    public void resetBall()
    {
        transform.position = handPosition;
        velocity = new Vector2();
        updateTime = 0;
        enabled = false;
    }

    public void playBatHitSound()
    {
        GetComponent<AudioSource>().Play();
    }

    public void setSaveBallPath(bool save)
    {
        saveBallPath = save;
    }

    public void incrementBallIndex()
    {
        currentBallIndex++;
    }

    public void resetCurrentBallIndex()
    {
        currentBallIndex = 0;
    }

    /// <summary>
    /// Clears the markers of the over's paths.
    /// </summary>
    public void onOverCompleted()
    {
        pathMarkers.ForEach(marker => DestroyImmediate(marker));
        pathMarkers.Clear();
    }
}
