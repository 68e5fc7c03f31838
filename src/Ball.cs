/*
 * Launches from a recorded start point and reports what it touches. Awake caches the Rigidbody and
 * start position. ThrowBall resets the ball and applies bowlingVelocity. Collisions and triggers
 * both feed Touched, which maps the other object's tag to an EventManager event or to the miss
 * callback set through SetCallback.
 */
using UnityEngine;

/// <summary>
/// The bowled ball. It tells the match what it touched; the other object's tag says what that is.
/// </summary>
public class Ball : MonoBehaviour
{
    [SerializeField]
    Vector3 bowlingVelocity = new Vector3(0, 0, -20);

    Rigidbody body;
    Vector3 startPosition;
    System.Action onMiss;
    bool batHit;

    void Awake()
    {
        body = GetComponent<Rigidbody>();
        startPosition = transform.position;
    }

    /// <summary>
    /// The action runs when a missed ball reaches the wall behind the batsman.
    /// </summary>
    public void SetCallback(System.Action callback)
    {
        onMiss = callback;
    }

    public void ThrowBall()
    {
        RessurectBall();
        // Reset here so the next delivery's first bat contact counts again.
        batHit = false;
        body.velocity = bowlingVelocity;
    }

    public void RessurectBall()
    {
        transform.position = startPosition;
        body.velocity = Vector3.zero;
        // Spin is cleared too, so a reset ball keeps no rotation.
        body.angularVelocity = Vector3.zero;
    }

    void OnCollisionEnter(Collision collision)
    {
        Touched(collision.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        Touched(other.gameObject);
    }

    void Touched(GameObject other)
    {
        // Any tag not listed, such as Untagged, is ignored.
        switch (other.tag)
        {
            case "Bat":
                // The bat counts once a delivery.
                if (!batHit)
                {
                    batHit = true;
                    SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.AFTERPLAY, gameObject);
                }
                break;
            case "Pitch":
                SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameScorePitchBounce);
                break;
            case "Ground":
                SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameScoreGroundBounce);
                break;
            case "RunCollider":
                // False marks an ordinary run collider; true marks the boundary below.
                SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameScoreScoreColliderCollision, false);
                break;
            case "Boundary":
                SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameScoreScoreColliderCollision, true);
                break;
            case "Stumps":
                SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.END);
                break;
            case "Wall":
                // SetCallback must be called before the ball can reach a Wall.
                onMiss();
                break;
        }
    }
}
