using UnityEngine;

/// <summary>
/// Pushable snowball: free to roll in x only while the player touches it, with looping roll sounds,
/// and able to return home.
/// </summary>
public class SnowballBehaviour : MonoBehaviour
{
    Rigidbody rb;

    private AudioSource rolling;
    [SerializeField] AudioClip[] rollSound = new AudioClip[2];

    private Vector3 myHome;
    private Transform myTransform;

    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        rolling = gameObject.GetComponent<AudioSource>();
        myTransform = gameObject.GetComponent<Transform>();
        myHome = myTransform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Exact comparison, so rolling means only the player-contact constraint set is active.
        if(rb.constraints == RigidbodyConstraints.FreezePositionZ)  // If snowball is rolling
        {
            if(!rolling.isPlaying) // If not already playing a rolling sfx
            {
                // Range end is exclusive, giving 0 or 1, so the check below always passes.
                int rand = Random.Range(0, 2);
                if(rand != 2)
                {
                    rolling.clip = rollSound[rand];
                    rolling.Play(); // Play a randomly selected rolling sound
                }
            }
        }
        else
        {
            rolling.Stop();
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.CompareTag("Player"))
        {
            rb.constraints = RigidbodyConstraints.FreezePositionZ; // Lock z position only
        }
    }

    void OnCollisionExit(Collision col)
    {
        if(col.gameObject.CompareTag("Player"))
        {
            // Freezing x stops the ball once the player lets go, so it rests where pushed.
            rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ; // Lock x and z position
        }
    }

    public void Respawn()
    {
        myTransform.position = myHome;
        rb.velocity = Vector3.zero;
    }
}
