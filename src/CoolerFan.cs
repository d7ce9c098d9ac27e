/*
 * Once a Player-tagged collider enters the trigger, each physics step pushes its parent Rigidbody
 * along +X with an acceleration that fades with distance from the fan. Tracking stops only when
 * the bottle is more than maxDistance to the right of the fan, not when it leaves the trigger.
 * While enabled, the fan also plays a 3D sound and wind particles.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CoolerFan : MonoBehaviour
{
    private Transform trackingBottle = null;
    private Rigidbody bodyBottle;

    [SerializeField]
    private float maxDistance = 2.0f;

    [SerializeField]
    private float blowPower = 10;

    [SerializeField]
    private ParticleSystem windBlowParticles;

    [SerializeField]
    bool fanSoundEnabled = true;

    private bool started;

    void Start()
    {
        // Start runs once per lifetime. OnDisable stops every sound on this transform, so a
        // re-enabled fan plays it again in OnEnable.
        started = true;
        if (fanSoundEnabled)
            MasterAudio.PlaySound3DAtTransformAndForget("ventilator", this.transform);
    }

    void OnEnable()
    {
        if (started && fanSoundEnabled)
            MasterAudio.PlaySound3DAtTransformAndForget("ventilator", this.transform);

        if (windBlowParticles != null)
        {
            windBlowParticles.Play();
        }
    }

    void OnDisable()
    {
        if (null != MasterAudio.Instance)
        {
            MasterAudio.StopAllSoundsOfTransform(this.transform);
        }

        if (null != windBlowParticles)
        {
            windBlowParticles.Stop();
        }
    }

    void FixedUpdate()
    {
        if (trackingBottle != null)
        {
            // Power is 1 at the fan's x and falls linearly: with maxDistance 2 a bottle 1.5 units
            // to the right gets 0.25, and a bottle to the left of the fan gets more than 1.
            float power = 1.0f - (trackingBottle.position.x - transform.position.x) / maxDistance;
            if (power < 0.0f)
            {
                Debug.Log("Lost tracking bottle for power " + power);
                trackingBottle = null;
                return;
            }

            bodyBottle.AddForce(Vector3.right * blowPower * power, ForceMode.Acceleration);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Enter tro trigger: " + other.name);

        if (other.gameObject.CompareTag("Player"))
        {
            Debug.Log("Fan catched player bottle...");
            trackingBottle = other.transform;
            bodyBottle = trackingBottle.GetComponentInParent<Rigidbody>();
        }

    }



}
