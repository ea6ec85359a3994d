/*
 * Runs an enemy that builds up a charge timer while the player is inside its trigger, then dashes
 * along the x axis from its home spot. If it touches the player while not stunned, it warps the
 * player to a set point. Update advances the charge timer and counts down any stun, while
 * FixedUpdate decides stuns and moves the charge. A player with playerPower of at least 1 who
 * faces it in the last half second before the charge, or at any point after, stuns it for 5
 * seconds. A stun sends it home, switches its eyes to the stunned colour, pauses its particles and
 * turns its collider off.
 */
using UnityEngine;

public class BeastBehaviour : MonoBehaviour
{
    private bool canSeePlayer;
    [SerializeField] private float chargeDelay = 3f;
    [SerializeField] private float chargeDistance = 100f;
    [SerializeField] private float chargeSpeed = 20f;

    private bool isCharging;
    private float chargeTimer;
    private float stunTimer;
    private float chargeTraveled;
    private Vector3 myHome;

    [SerializeField] private Transform warpHere;
    [SerializeField] ParticleSystem smoke;
    [SerializeField] ParticleSystem power;
    [SerializeField] GameObject eye1;
    [SerializeField] GameObject eye2;
    [SerializeField] Color normal;
    [SerializeField] Color stunned;

    [SerializeField] AudioClip warySound;
    [SerializeField] AudioClip chargeSound;

    protected Transform myTransform;
    protected AudioSource voice;

    protected CharacterScript playerScript;

    protected Collider hitbox;

    // Start is called before the first frame update
    void Start()
    {
        myTransform = this.gameObject.GetComponent<Transform>();
        myHome = myTransform.position;
        voice = this.gameObject.GetComponent<AudioSource>();
        hitbox = this.gameObject.GetComponent<Collider>();
    }

    private void FixedUpdate() 
    {
        if(canSeePlayer)
        {
            // With the default chargeDelay of 3, this window opens after 2.5 s of sight.
            // chargeTimer keeps growing during the charge, so facing the beast mid-charge also
            // stuns it.
            if(chargeTimer > chargeDelay - 0.5f && playerScript != null)
            {
                // IsStaring is true when the player stands still or moves toward this position.
                if(playerScript.playerPower >= 1 && playerScript.IsStaring(myTransform.position))
                {
                    chargeTimer = 0;
                    isCharging = false;
                    chargeTraveled = 0;
                    // While this runs down, Update keeps chargeTimer frozen and the hitbox off.
                    stunTimer = 5f;
                    voice.clip = warySound;
                    voice.volume = 0.6f;
                    voice.pitch = 1.1f;
                    voice.Play();
                    smoke.Pause();
                    power.Pause();
                    eye1.GetComponent<Renderer>().material.color = stunned;
                    eye2.GetComponent<Renderer>().material.color = stunned;
                    myTransform.position = myHome;
                }
            }
            
            // The first step past the delay only starts the charge sound; movement begins on the
            // next FixedUpdate.
            if(chargeTimer > chargeDelay)
            {
                if(!isCharging)
                {
                    isCharging = true;
                    voice.clip = chargeSound;
                    voice.Play();
                } 
                else
                {
                    // Inside FixedUpdate, Time.deltaTime is the fixed step, so the default speed
                    // of 20 covers the default 100 units in about 5 seconds.
                    chargeTraveled += chargeSpeed * Time.deltaTime;
                    // The position is rebuilt from home each step rather than accumulated, so only
                    // x changes during the charge.
                    myTransform.localPosition = new Vector3(myHome.x + chargeTraveled, myHome.y, myHome.z);

                    // The negative test lets a negative chargeSpeed charge leftward over the same
                    // distance.
                    if(chargeTraveled > chargeDistance || chargeTraveled < chargeDistance * -1)
                    {
                        myTransform.position = myHome;
                        chargeTraveled = 0;
                        chargeTimer = 0;
                        isCharging = false;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While stunTimer is positive the collider stays off. The frame it drops to zero or below
        // restores the particles, the eye colour and the collider.
        if(stunTimer > 0)
        {
            stunTimer -= Time.deltaTime;
            if(stunTimer <= 0)
            {
                smoke.Play();
                power.Play();
                eye1.GetComponent<Renderer>().material.color = normal;
                eye2.GetComponent<Renderer>().material.color = normal;
                hitbox.enabled = true;

            } else {
                hitbox.enabled = false;
            }
        }
        else if(canSeePlayer)
        {
            // Charge time only builds while not stunned and while the player is inside the
            // trigger.
            chargeTimer += Time.deltaTime;
        }


    }

    void OnCollisionEnter(Collision collision) 
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            // Contact during a stun does nothing. Otherwise it stores the player's script, which
            // the stun check also uses.
            if(stunTimer <= 0)
            {
                playerScript = collision.gameObject.GetComponent<CharacterScript>();
                playerScript.transform.position = warpHere.position;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            // Skipped when the wary sound is already playing, so re-entering the trigger does not
            // restart it.
            if(voice.clip != warySound || !voice.isPlaying)
            {
                voice.clip = warySound;
                voice.volume = 1f;
                voice.pitch = 1f;
                voice.Play();
                eye1.GetComponent<Renderer>().material.color = normal;
                eye2.GetComponent<Renderer>().material.color = normal;
                smoke.Play();
                power.Play();
            }
            canSeePlayer = true;
            playerScript = other.GetComponent<CharacterScript>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            // Leaving the trigger cancels any charge in progress and sends the beast home;
            // stunTimer is left as is.
            canSeePlayer = false;
            isCharging = false;
            chargeTimer = 0;
            myTransform.position = myHome;
            chargeTraveled = 0;
        }
    }
}
