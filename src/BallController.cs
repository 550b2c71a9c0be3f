using UnityEngine;

/// <summary>
/// The match ball. Fire launches it along the shot; while it flies, FixedUpdate bends it sideways
/// by the shot's spin and drifts it with the wind, under a light gravity of its own.
/// </summary>
public class BallController : MonoBehaviour {

    public MainShotSettings settings;

    /// <summary>
    /// Speed per unit of shot power; a default shot (power 1.5) from the penalty spot reaches the
    /// goal in about the keeper's reference time, 1.84 s.
    /// </summary>
    public float speedPerPower = 2.25f;
    public float curveForce = 0.15f;
    public float windForce = 0.3f;
    public float gravity = 0.9f;
    public float brakeFactor = 0.3f;

    protected ShotInfo shot;
    protected bool flying = false;
    private Vector3 firePos;
    private Transform initialParent;
    private Vector3 initialScale;

    void Awake () {
        initialParent = transform.parent;
        initialScale = transform.localScale;
        rigidbody.useGravity = false;
    }

    public void Fire(ShotInfo info)
    {
        rigidbody.velocity = info.direction.normalized * info.power * speedPerPower;
        shot = info;
        firePos = transform.position;
        flying = true;
        rigidbody.isKinematic = false;
    }

    protected void FixedUpdate () {
        if (!flying || rigidbody.isKinematic)
            return;

        Vector3 forward = shot.direction;
        forward.y = 0;
        forward = forward.normalized;
        // Right of the shot on the ground; a marker dragged right gives a negative spin x.
        Vector3 right = new Vector3(forward.z, 0, -forward.x);

        rigidbody.AddForce(right * (-shot.spinDir.x * curveForce)
                           + right * (shot.windDir.x * windForce)
                           + forward * (shot.windDir.y * windForce)
                           + Vector3.up * -gravity, ForceMode.Acceleration);
    }

    /// <summary>
    /// The shot settings are locked while the meter runs.
    /// </summary>
    public void ReadyToFire(bool ready)
    {
        if (ready)
            settings.Lock();
    }

    /// <summary>
    /// Back where it was last fired from, out of the keeper's hand, with physics and collider on,
    /// still.
    /// </summary>
    public void BallReset()
    {
        flying = false;
        transform.parent = initialParent;
        transform.localScale = initialScale;
        if (shot != null)
            transform.position = firePos;
        rigidbody.isKinematic = false;
        rigidbody.Sleep();
        collider.enabled = true;
    }

    public bool HasMovedForward()
    {
        return HasMovedForwardFrom(firePos);
    }

    /// <summary>
    /// Whether the ball is more than a tenth of a unit further along the shot than pos.
    /// </summary>
    public bool HasMovedForwardFrom(Vector3 pos)
    {
        Vector3 forward = shot == null ? Vector3.forward : shot.direction;
        forward.y = 0;
        return Vector3.Dot(transform.position - pos, forward.normalized) > 0.1f;
    }

    /// <summary>
    /// Sent by the keeper on a deflection.
    /// </summary>
    public void Brake()
    {
        rigidbody.velocity = rigidbody.velocity * brakeFactor;
    }
}
