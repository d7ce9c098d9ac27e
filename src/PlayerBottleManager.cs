/*
 * Drives the player bottle's jumps and flips on a Rigidbody and reports its progress. Punch (a
 * tap) and StartPunch (the auto-bounce loop run by JumpUntilTap) each set a launch velocity and a
 * flip plan. FixedUpdate then applies custom gravity and caps upward speed, while FlipUpdate turns
 * the body along that plan so it finishes upright. OnCollisionEnter ends a jump on an
 * upward-facing contact, or kills the bottle on the Ground layer, and death swaps the model for
 * the shared shattered prefab. ResetAtPosition must run before play, because Update and
 * FixedUpdate do nothing while the state machine is Undefined.
 */
using System;
using DG.Tweening;
using MonsterLove.StateMachine;
using NSGameData;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerBottleManager : MonoBehaviour
{
    [SerializeField] private Rigidbody body;
    [SerializeField] private Transform modelRoot;
    [SerializeField] public float firstKickPower = 1f;
    /// <summary>
    /// Launch velocity of the first tap, scaled by firstKickPower; its y also caps upward speed
    /// during that jump.
    /// </summary>
    [SerializeField] public Vector3 firstKickVector = new Vector3(2.615f, 11.138f, 0);
    /// <summary>
    /// Straight-up launch used by StartPunch for auto-bounces; it is scaled by firstKickPower
    /// rather than a factor of its own.
    /// </summary>
    public Vector3 preVector = new Vector3(0f, 11.138f, 0);
    [SerializeField] public float secondKickPower = 1f;
    /// <summary>
    /// Launch for every tap after the first; GetVelocity also returns it when jumps is 0, so it
    /// caps the upward speed of auto-bounces.
    /// </summary>
    [SerializeField] public Vector3 secondKickVector = new Vector3(2.615f, 11.138f, 0);

    [SerializeField] private ShatteredBottleController ShatteredPrefab;
    private ShatteredBottleController shatteredRoot;

    /// <summary>
    /// Degrees per second, converted to radians for Rigidbody.maxAngularVelocity on each kick.
    /// </summary>
    [SerializeField] private float torqPower = -720f;
    /// <summary>
    /// Taps allowed before a landing resets jumps; further taps are refused unless the bottle is
    /// stuck in mid-air.
    /// </summary>
    [SerializeField] public int flips = 2;
    /// <summary>
    /// Stretches the flip time past the time to reach the apex, so the turn continues while the
    /// bottle falls.
    /// </summary>
    [SerializeField] public float overshootTimeKoeff = 1.6f;
    /// <summary>
    /// Downward acceleration applied in FixedUpdate during a jump, in place of the 9.8 used once
    /// landed.
    /// </summary>
    [SerializeField] public float gravity = 25.082f;
    /// <summary>
    /// Divides the exponent of the flip curve; FlipUpdate raises it to at least 1.
    /// </summary>
    [SerializeField] public float speedKoeff = 1f;

    [SerializeField] private Collider collider;
    [SerializeField] private BoxCollider box;

    private bool _stillPlaying;
    private bool stabilizeArmed = false;

    /// <summary>
    /// Taps since the last landing; a value of 1 selects the first kick vector in GetVelocity.
    /// </summary>
    private int jumps = 0;
    private float stabilizeAngle;

    public void SetSpeedMultiplier(float v)
    {
        speedKoeff = v;
    }

    public void SetOvershootMultiplier(float v)
    {
        overshootTimeKoeff = v;
    }

    public bool StillPlaying
    {
        get { return _stillPlaying; }
    }

    [SerializeField] private PlayersSettings _playersSettings;
    [SerializeField] private TrailRenderer trail;

    public static PlayerBottleManager Instance { get; private set; }

    public void ResetPlayerJumps()
    {
        jumps = 0;
    }

    public struct BottleStatus
    {
        public float travelledDistance;
        public bool isLanded;
    }

    /// <summary>
    /// Counts only landings made outside the auto-bounce loop; ResetAtPosition sets it back to 0.
    /// </summary>
    public int TotalLanded { get; private set; }

    private BottleStatus currentStatus;

    public enum State
    {
        Grounded,
        InAir,
        Died,
        Undefined
    }

    private StateMachine<State> fsm;

    private Subject<BottleStatus> bottleStatusSubject;
    /// <summary>
    /// jumpTimer runs from 0 to jumpHalfTime, and over that span the body turns from startAngle
    /// through finishAngle degrees.
    /// </summary>
    private float jumpTimer;
    private float jumpHalfTime;
    private float startAngle;
    private float finishAngle;
    private float startX;
    /// <summary>
    /// Frame of the last kick; collisions within two frames of it are ignored as contact with the
    /// launch surface.
    /// </summary>
    private int lastKickFrame;

    public static State ActiveState => Instance.fsm.State;

    private void Awake()
    {
        // Sets the static Instance that ActiveState reads, and holds the state at Undefined so
        // Update and FixedUpdate wait for the first reset.
        Instance = this;
        bottleStatusSubject = new Subject<BottleStatus>();
        fsm = StateMachine<State>.Initialize(this);
        fsm.ChangeState(State.Undefined);
        GameData.Instance.OnCurrentPlayerChanged += UpdatePlayerObj;

        // One shattered copy is created here and reused: it is shown on death and hidden again by
        // ResetAtPosition.
        shatteredRoot = Instantiate(ShatteredPrefab);
    }

    private void Start()
    {
        UpdatePlayerObj();
    }

    public IObservable<BottleStatus> PlayerStatusAsObservable()
    {
        return bottleStatusSubject;
    }

    private void UpdateProgress()
    {
        float distance = currentStatus.travelledDistance;
        // Distance only grows: moving back to the left keeps the furthest x reached past startX.
        if (transform.position.x - startX > distance)
        {
            distance = transform.position.x - startX;
            currentStatus.travelledDistance = distance;
        }

        currentStatus.isLanded = !_stillPlaying;
        // Published on every Update, so subscribers get a stream at frame rate rather than only on
        // change.
        bottleStatusSubject.OnNext(currentStatus);
    }

    private int lastCollideFrame;

    private void Update()
    {
        if (fsm.State == State.Undefined)
            return;
        UpdateProgress();
        //debug input
        if (UnityEngine.Input.GetKey(KeyCode.LeftShift))
        {
            // Holding left Shift slows time to 1%; releasing it restores full speed.
            Time.timeScale = 0.01f;
        }

        if (UnityEngine.Input.GetKeyUp(KeyCode.LeftShift))
        {
            Time.timeScale = 1f;
        }

        // Falling below y = -1 counts as death; the state check keeps Died_Enter from firing
        // again.
        if (fsm.State != State.Died && transform.position.y < -1f)
        {
            fsm.ChangeState(State.Died);
        }
    }

    //Died state
    private void Died_Enter()
    {
        // MonsterLove's state machine calls this on entering Died; the bottle stops moving and
        // tumbles with a random spin of up to 150 on each axis.
        Debug.Log("Bottle died");
        if (OnPlayerDied != null)
            OnPlayerDied();
        body.velocity = Vector3.zero;
        float torqAngle = 150f;
        body.angularVelocity = new Vector3(Random.Range(-torqAngle, torqAngle), Random.Range(-torqAngle, torqAngle),
            Random.Range(-torqAngle, torqAngle));
    }

    private float WrapAngle(float a)
    {
        // C# % keeps the sign, so a negative input has to be lifted: -30 % 360 is -30, and the
        // loop adds 360 to give 330.
        a = a % 360f;
        if (a < 0f)
            for (; a < 0f; a += 360f)
            {
            }

        return a;
    }

    private float ClipAngle(float a)
    {
        a = a % 360f;
        return a;
    }

    private Vector3 GetVelocity(int jumpNumber)
    {
        // Jump 1 uses the first kick; any other number, including 0 and 2, uses the second.
        if (1 == jumpNumber)
        {
            return firstKickVector * firstKickPower;
        }
        else
        {
            return secondKickVector * secondKickPower;
        }
    }

    private Vector3 GetDefaultVelocity()
    {
        return preVector * firstKickPower;
    }

    private void FixedUpdate()
    {
        if (fsm.State == State.Undefined)
            return;

        if (_stillPlaying)
        {
            // During a jump gravity is custom, and vertical speed is clipped to the current kick's
            // y so nothing raises it above that value.
            body.AddForce(0, -gravity, 0, ForceMode.Acceleration);
            Vector3 velocity = body.velocity;
            Vector3 max = GetVelocity(jumps);
            if (velocity.y > max.y)
            {
                Debug.LogWarning("Catched vy as " + velocity.y);
                velocity.y = max.y;
            }

            body.velocity = velocity;
        }
        else
        {
            // Once landed, a fixed downward acceleration of 9.8 is used instead.
            body.AddForce(0, -9.8f, 0, ForceMode.Acceleration);
        }

        FlipUpdate();

        // Shatters on the first physics step after death; the activeSelf check makes this run
        // once, and OnCollisionEnter may already have done it for a Ground hit.
        if (fsm.State == State.Died && !shatteredRoot.gameObject.activeSelf)
        {
            float torqAngle = 4f;
            float torqAngle2 = 9f;
            body.angularVelocity = new Vector3(Random.Range(-torqAngle, -torqAngle2),
                Random.Range(torqAngle, torqAngle2),
                Random.Range(-torqAngle, -torqAngle2));

            shatteredRoot.gameObject.SetActive(true);

            shatteredRoot.transform.SetPositionAndRotation(transform.position, transform.rotation);
            SFX.GlassBreak();
            
            // The model and its collider are switched off, leaving only the shards visible.
            modelRoot.gameObject.SetActive(false);
            collider.enabled = false;
        }
    }

    private float EaseInOutQuint(float t)
    {
        if (t < 0.5f)
        {
            return 16 * t * t * t * t * t;
        }
        else
        {
            var f = t - 1;
            return 1 + 16 * f * f * f * f * f;
        }
    }

    private float EaseInOutQuart(float t)
    {
        if (t < 0.5f)
        {
            return 8 * t * t * t * t;
        }
        else
        {
            var f = t - 1;
            return 1 - 8 * f * f * f * f;
        }
    }

    private float EaseOutQuart(float t)
    {
        var t1 = t - 1.0f;
        return 1.0f - t1 * t1 * t1 * t1;
    }

    private float EaseOutCubic(float t)
    {
        var f = t - 1.0f;
        return f * f * f + 1.0f;
    }

    private float NormalizeAngle()
    {
        // Negated so angles grow clockwise, matching the -newAngle passed to MoveRotation in
        // FlipUpdate.
        return WrapAngle(-body.rotation.eulerAngles.z);
    }

    private void FlipUpdate()
    {
        if (_stillPlaying)
        {
            if (speedKoeff <= 1f)
                speedKoeff = 1f;
            // Progress through the flip is bent toward the start as speedKoeff grows: with
            // speedKoeff 2 and a quarter of the time gone, percent is 0.5. It is read before the
            // timer advances, so the first step uses 0.
            float percent = Mathf.Pow(jumpTimer / jumpHalfTime, 1f/speedKoeff);
            float newAngle = startAngle + Mathf.Lerp(0f, finishAngle, percent);
            jumpTimer += Time.deltaTime;
            // Clamped so the body settles at startAngle + finishAngle and stays there until the
            // next kick or landing.
            if (jumpTimer > jumpHalfTime)
            {
                jumpTimer = jumpHalfTime;
            }

            // MoveRotation sets the angle directly on each step, so the spin follows the plan
            // rather than angular velocity.
            body.MoveRotation(Quaternion.Euler(0, 0, -newAngle));
        }
    }

    private void StabilizeUpdate()
    {
        if (_stillPlaying && body.velocity.y < 0 && body.angularVelocity.z < 0)
        {
            float normalizedAngle = NormalizeAngle();
            if (!stabilizeArmed)
            {
                stabilizeAngle = normalizedAngle;
                stabilizeArmed = true;
            }

            if (stabilizeArmed && normalizedAngle < stabilizeAngle)
            {
                body.angularVelocity = Vector3.zero;
            }
        }
    }

    public void StartPunch()
    {
        if (fsm.State == State.Died) return;
        // Once the jump budget is spent, a kick is allowed only when the bottle is still in flight
        // but moving slower than 0.01, that is, stuck on something.
        if (jumps >= flips)
        {
            if (StillPlaying && body.velocity.sqrMagnitude < 0.0001f)
            {
                Debug.Log("Bottle stucks");
            }
            else
                return;
        }

        body.ResetInertiaTensor();

        var velocity = GetDefaultVelocity();
        body.velocity = velocity;
        body.maxAngularVelocity = torqPower * Mathf.Deg2Rad;
        // Time to the apex times the overshoot: with the defaults, 11.138 / 25.082 ≈ 0.444 s,
        // times 1.6 ≈ 0.71 s for the whole flip.
        jumpHalfTime = Mathf.Abs(velocity.y / gravity) * overshootTimeKoeff;

        jumpTimer = 0;
        startAngle = NormalizeAngle();
        // finishAngle brings the total to a multiple of 360 so the bottle ends upright. From 300
        // degrees it is 60, which is under 90, so a full turn is added to make 420, ending at 720.
        // A kick made in mid-air also adds a full turn.
        finishAngle = 360f - NormalizeAngle();
        if (finishAngle < 90f || _stillPlaying)
            finishAngle += 360;

        _stillPlaying = true;
        stabilizeArmed = false;
        // Unlike Punch, an auto-bounce leaves jumps at 0, reports the bottle as landed and plays
        // no sound.
        currentStatus.isLanded = true;
        lastKickFrame = Time.frameCount;
    }

    private bool jumped;

    private System.Collections.IEnumerator JumpUntilTap()
    {
        // X is frozen so auto-bounces stay in place; Punch lifts this freeze.
        body.constraints = body.constraints | RigidbodyConstraints.FreezePositionX;
        yield return new WaitForSeconds(1);
        // Waits for Unity's splash screen to finish, the same gate Punch checks.
        while (!UnityEngine.Rendering.SplashScreen.isFinished)
        {
            yield return new WaitForSeconds(1);
        }

        // ResetAtPosition sets jumped and Punch clears it, so the first tap ends this loop before
        // another auto-bounce.
        while (jumped)
        {
            StartPunch();
            yield return new WaitForSeconds(2);
        }
    }

    public void Punch()
    {
        if (!UnityEngine.Rendering.SplashScreen.isFinished) return;
        if (fsm.State == State.Died) return;
        // A tap ends the auto-bounce: X is unfrozen and jumped is cleared, which also lets the
        // next landing count in TotalLanded.
        body.constraints = body.constraints & ~RigidbodyConstraints.FreezePositionX;
        jumped = false;
        if (jumps >= flips)
        {
            if (StillPlaying && body.velocity.sqrMagnitude < 0.0001f)
            {
                Debug.Log("Bottle stucks");
            }
            else
                return;
        }

        body.ResetInertiaTensor();

        // jumps + 1 is the number this tap will have, so the first tap after a landing gets the
        // first kick vector.
        var velocity = GetVelocity(jumps + 1);
        body.velocity = velocity;
        body.maxAngularVelocity = torqPower * Mathf.Deg2Rad;
        jumpHalfTime = Mathf.Abs(velocity.y / gravity) * overshootTimeKoeff;

        jumpTimer = 0;
        startAngle = NormalizeAngle();
        // Same upright target as in StartPunch.
        finishAngle = 360f - NormalizeAngle();
        if (finishAngle < 90f || _stillPlaying)
            finishAngle += 360;

        jumps++;
        _stillPlaying = true;
        stabilizeArmed = false;
        currentStatus.isLanded = false;
        lastKickFrame = Time.frameCount;
        SFX.Jump();
    }


    private void OnCollisionEnter(Collision collision)
    {
        // A Ground-layer hit kills the bottle at once, but the checks below still run, so a
        // landing contact in the same call also shatters it.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Heavy);
            fsm.ChangeState(State.Died);
        }

        // Contacts within two frames of a kick come from the surface being left, not from a
        // landing.
        if (Mathf.Abs(lastKickFrame - Time.frameCount) <= 2)
        {
            return;
        }

        Vector3 normal = collision.contacts[0].normal;
        // Normal angle in degrees: a flat floor gives 90 and counts as a landing, while a wall
        // facing left gives 180 and is ignored. Only upward normals between 15 and 165 qualify,
        // and only once per frame.
        float angle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg;
        if (angle > 15f && angle < 165f &&
            lastCollideFrame != Time.frameCount)
        {
            HapticFeedback.DoHaptic(HapticFeedback.HapticForce.Medium);
            Vector3 landingVelocity = body.velocity;
            // Horizontal motion and spin are stopped so the bottle stays where it touched down.
            landingVelocity.x = 0f;
            body.ResetInertiaTensor();
            body.inertiaTensorRotation = Quaternion.identity;
            body.velocity = landingVelocity;
            body.angularVelocity = Vector3.zero;
            jumps = 0;
            _stillPlaying = false;
            currentStatus.isLanded = true;
            if (!jumped)
                TotalLanded++;
            if (fsm.State == State.Died)
            {
                float torqAngle = 4f;
                float torqAngle2 = 9f;
                body.angularVelocity = new Vector3(Random.Range(-torqAngle, -torqAngle2),
                    Random.Range(torqAngle, torqAngle2),
                    Random.Range(-torqAngle, -torqAngle2));
                shatteredRoot.gameObject.SetActive(true);

                shatteredRoot.transform.SetPositionAndRotation(transform.position, transform.rotation);
                SFX.GlassBreak();
                modelRoot.gameObject.SetActive(false);
                collider.enabled = false;
            }

            lastCollideFrame = Time.frameCount;
        }
    }

    public void RespawnAtPos(Vector3 worldPos)
    {
        // startX is the zero point for travelledDistance; calling ResetAtPosition alone keeps the
        // old one.
        startX = worldPos.x;
        ResetAtPosition(worldPos);
    }

    public void ResetAtPosition(Vector3 worldPos)
    {
        // The trail is off while teleporting and is cleared before it is re-enabled, so no streak
        // joins the old and new spots.
        trail.enabled = false;
        transform.parent = null;
        // Offset by half the box height so the bottom of the box rests on worldPos.
        Vector3 halfHeightOffset = Vector3.up * box.size.y * 0.5f;
        var newPos = worldPos + halfHeightOffset;
        body.velocity = Vector3.zero;
        body.angularVelocity = Vector2.zero;
        body.ResetInertiaTensor();
        body.position = newPos;
        body.rotation = Quaternion.identity;
        transform.position = newPos;
        jumps = 0;
        TotalLanded = 0;
        _stillPlaying = false;
        // Leaving Undefined here is what lets Update and FixedUpdate start running.
        fsm.ChangeState(State.Grounded);
        currentStatus.travelledDistance = 0;

        UpdateProgress();
        trail.Clear();
        trail.enabled = true;
        shatteredRoot.gameObject.SetActive(false);
        modelRoot.gameObject.SetActive(true);
        collider.enabled = true;
        jumped = true;
        // An auto-bounce loop from before the reset would kick alongside a new one.
        StopAllCoroutines();
        // From progress level 5 upward, the bottle hops on its own until the first tap.
        if (GameData.Instance.ProgressLvl > 4)
            StartCoroutine(JumpUntilTap());
    }

    public void UpdatePlayerObj()
    {
        var playerData = _playersSettings.GetPlayerData(NSGameData.GameData.Instance.CurrentPlayer);
        if (playerData != null)
        {
            // Old models are removed before the chosen player's prefab is spawned; nothing changes
            // when no data is found for the current player.
            foreach (Transform child in modelRoot)
            {
                Destroy(child.gameObject);
            }

            var material = Instantiate(playerData.bottlePrefab, modelRoot).GetComponentInChildren<MeshRenderer>().material;
            // The shards take the new bottle's material so the broken pieces match it.
            shatteredRoot.SetMaterial(material);
        }
    }

    public delegate void PlayerDiedDelegate();

    /// <summary>
    /// Raised from Died_Enter each time the state becomes Died.
    /// </summary>
    public event PlayerDiedDelegate OnPlayerDied;
}
