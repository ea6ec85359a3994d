/*
 * Drives the player: reads input, moves a Rigidbody along x with a raycast ground check, plays
 * footsteps and sets the animation state. It also runs the story. Touching an NPC-tagged object
 * starts one of two scripted dialogues, and the player stays frozen while Interact steps through
 * the lines. Reaching the second-to-last line runs a camera cutscene that grants a power and
 * shifts platforms. Powers raise playerPower, which the beast reads, and the end trigger fades the
 * screen to black and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CharacterScript : MonoBehaviour
{
	#region variables
	// Movement
	float horizontalInput;
	float verticalInput;
	/// <summary>
	/// Input times moveSpeed times frame time. Besides being the applied force, its sign sets
	/// facing, the walking animation, footsteps and IsStaring; zero means standing still.
	/// </summary>
	float Xvel;
    float Yvel;

    private bool interactButton;

    public float moveSpeed;
    public float topSpeed;
    public float fallSpeed;
    public float jumpVel;

	/// <summary>
	/// 0 at start, 1 after the first NPC's power and 2 after the second's. BeastBehaviour only
	/// stuns at 1 or more.
	/// </summary>
	public int playerPower;

    Rigidbody rb;
    RaycastHit hit;

    public bool canMove;

    public Animator animator;
    
    // Sound
    AudioSource footsteps;
    private AmbientSoundHandler uiSound;
    /// <summary>
    /// Indices 0 to 4 are footsteps and index 6 plays when grounded with upward velocity, so seven
    /// entries are needed.
    /// </summary>
    [SerializeField] AudioClip[] footSounds = new AudioClip[7];

    protected float stepTimer;
    public float stepRate = 0.2f;

    // Visuals
    private ParticleSystem glow;

    // Story elements
    public Text textBox;
    string[] dialogueLines0;
    string[] dialogueLines1;
    /// <summary>
    /// One flag per NPC character; once a flag is set, that NPC no longer starts dialogue.
    /// </summary>
    bool[] charsTalked;
    bool cutsceneActive;

    int currentLine;
    int currentCharacter;

    GameObject[] platformList;

    public Camera cam;
    public Image black;

    public GameObject characterMesh;
    #endregion
    
    // Start is called before the first frame update
    void Start()
    {
		// Screen fade
		Color tempColor = black.color;
        // The fade overlay starts fully transparent so EndOfGame can raise it from zero.
        tempColor.a = 0;
        black.color = tempColor;

        // Only Ground-tagged objects active at Start are shifted later by GrantPower.
        platformList = GameObject.FindGameObjectsWithTag("Ground");

        glow = gameObject.GetComponentInChildren<ParticleSystem>();
        glow.Stop();
        canMove = true;
        rb = gameObject.GetComponent<Rigidbody>();
        footsteps = gameObject.GetComponent<AudioSource>();
        uiSound = gameObject.GetComponentInChildren<AmbientSoundHandler>();
        cutsceneActive = false;

        animator = GetComponentInChildren<Animator>();

        charsTalked = new bool[4];
        dialogueLines0 = new string[] 
        {"Intimidated? Once, I would have said the same.",
        "We were once like you, seeking a way forward.", 
        "My companion taught me to see it, the light that lead our path.", 
        "We wiped away the darkness, if only in our minds.", 
        "And in the light, I could face anything.", 
        "But now the light begins to fade, and we grow weary...", 
        " ", 
        "(You see the world with Courage. Face your fears and overcome them.)"};
        dialogueLines1 = new string[] 
        {"You seek to press onward?", 
        "We were once like you, seeking our own place in the world.", 
        "My companion taught me to see it, deep in the sea of despair.", 
        "As the shadows closed in, we found great strength.", 
        "And in my darkest hour, I felt I could accomplish anything.", 
        "The light is quickly fading. Make haste, and you may yet find what you seek.",
        " ", 
        "(You see the world with Desperation. Fight through the chaos to reach new heights.)"};
        currentLine = -1;
    }
    
	void FixedUpdate()
    {
		// Movement
        if(canMove)
        {
            Xvel = horizontalInput * moveSpeed * Time.deltaTime;
            rb.AddForce(Vector3.right * Xvel);
        
            // Horizontal speed is clamped to plus or minus topSpeed.
            if(rb.velocity.x > topSpeed)
            {
                rb.velocity = new Vector3(topSpeed, rb.velocity.y, 0); 
            }
            if(rb.velocity.x < topSpeed * -1)
            {
                rb.velocity = new Vector3(topSpeed * -1, rb.velocity.y, 0); 
            }
            if(Mathf.Approximately(Xvel, 0.0f))
            {
                rb.velocity = new Vector3(0, rb.velocity.y, 0); 
            }
            else
            {
                rb.velocity = new Vector3(0, rb.velocity.y, 0); 
            }
        }
        else
        {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
        }
        
        if(Grounded())
        {
            if(rb.velocity.y > 0)
            {
                // Upward velocity while the ray still hits ground plays sound 6.
                footsteps.clip = footSounds[6];
                footsteps.Play();
            }

            // Vertical velocity is zeroed each grounded step, so every jump force starts from
            // rest.
            rb.velocity = new Vector3(rb.velocity.x, 0, 0); 

            if(canMove)
            {
                if(verticalInput > 0.1f)
                {
                    // The force is applied on every physics step that up is held and the ray still
                    // hits ground, not once.
                    rb.AddForce(Vector3.up * jumpVel);
                }
            }

            if(Xvel != 0)
            {
                animator.SetInteger("AnimState", 1);
            }
            else
            {
                animator.SetInteger("AnimState", 0);
            }
        }

		// Falling
        if(!Grounded())
        {
            // Extra downward force, scaled by frame time, is added on top of gravity while
            // airborne.
            rb.AddForce(Vector3.down * fallSpeed * Time.deltaTime);
            animator.SetInteger("AnimState", 2);
        }

        // A zero Xvel keeps the last facing.
        if(Xvel > 0)
        {
            characterMesh.transform.eulerAngles = new Vector3(0, 90, 0);
        }
        else if(Xvel < 0)
        {
            characterMesh.transform.eulerAngles = new Vector3(0, -90, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
		// Check for movement input, play footsteps sound corresponding to step rate
        GetInput();

        if(canMove && Xvel != 0)
        {
            stepTimer += Time.deltaTime;
            // A step plays every stepRate seconds, and only on the ground. Integer Random.Range
            // excludes its upper bound, so clips 0 to 4 are picked.
            if(stepTimer > stepRate && Grounded())
            {
                int rand = Random.Range(0, 5);
                float pitch = Random.Range(0.8f, 1.2f);
                footsteps.clip = footSounds[rand];
                footsteps.pitch = pitch;
                footsteps.Play();
                stepTimer = 0;
            }
        }

		// Continue dialogue
        if(Input.GetButtonDown("Interact"))
        {
            // Interact only advances while dialogue has frozen the player and no cutscene runs, so
            // it cannot skip ahead during the camera move.
            if(!canMove && !cutsceneActive)
            {
                Dialogue();
            }
        }
    }

    void GetInput()
    {
        horizontalInput = Input.GetAxisRaw("Horizontal");
        verticalInput = Input.GetAxisRaw("Vertical");
    }

	// Checks if player is grounded with a raycast
    bool Grounded()
    {
        // Casts a ray of 1.1 units straight down from the pivot; any hit counts as ground.
        if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), out hit, 1.1f))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
	// Camera movement, power-ups, dialogue
    IEnumerator Cutscene(int c)
    {
        cutsceneActive = true;
        // WaitForSeconds(0) resumes on the next frame. Each loop therefore moves the camera 0.4
        // units per frame for 80 frames, 32 units in total, and the return loop brings it back the
        // same distance.
        for(int i = 0; i < 80; i++)
        {
            cam.transform.Translate(Vector3.back * 0.4f);
            
            yield return new WaitForSeconds(0);
        }
        yield return new WaitForSeconds(0.5f);
        GrantPower(c);
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < 80; i++)
        {
            cam.transform.Translate(Vector3.forward * 0.4f);
            yield return new WaitForSeconds(0);
        }
        // Shows the last line. cutsceneActive is cleared only afterwards, so Interact was ignored
        // for the whole cutscene.
        Dialogue();

        cutsceneActive = false;
    }

	// Fades the screen to black and closes the game
    IEnumerator EndOfGame()
    {
        canMove = false;
        cutsceneActive = true;
        Xvel = 0;
        animator.SetInteger("AnimState", 0);
        textBox.text = "...Maybe here will do just fine after all...";

        yield return new WaitForSeconds(3);
        

        Color tempColor = black.color;

        // Alpha rises 0.0055 per frame; from zero it reaches 1 after about 182 of the 199 frames.
        for(int i = 1; i < 200; i++)
        {
            tempColor.a += 0.0055f;
            Debug.Log(tempColor.a);
            black.color = tempColor;

            yield return new WaitForSeconds(0);
        }

        yield return new WaitForSeconds(1f);

        Application.Quit();
        Debug.Log("quit");
    }

    /// <summary>
    /// Each call freezes movement and shows the next line for the current character. With eight
    /// lines, Interact shows indices 0 to 5. Index 6, a blank line, also starts the cutscene, whose
    /// end shows index 7. The next Interact passes the end, clears the text, marks the character
    /// done and frees the player.
    /// </summary>
    void Dialogue()
    {
        animator.SetInteger("AnimState", 0);
        Xvel = 0;
        canMove = false;
        currentLine++;
        if(currentCharacter == 0)
        {
            if(currentLine > dialogueLines0.Length - 1)
            {
                textBox.text = " ";
                charsTalked[0] = true;
                canMove = true;
            }
            else if(currentLine == dialogueLines0.Length - 2)
            {
                textBox.text = dialogueLines0[currentLine];
                StartCoroutine(Cutscene(currentCharacter));
            }
            else
            {
                textBox.text = dialogueLines0[currentLine];
            }
        }

        if(currentCharacter == 1)
        {
            if(currentLine > dialogueLines1.Length - 1)
            {
                textBox.text = " ";
                charsTalked[1] = true;
                canMove = true;
            }
            else if(currentLine == dialogueLines1.Length - 2)
            {
                textBox.text = dialogueLines1[currentLine];
                StartCoroutine(Cutscene(currentCharacter));
            }
            else
            {
                textBox.text = dialogueLines1[currentLine];
            }
        }
    }

    void GrantPower(int power)
    {
        // The cue always plays. Power 0 turns the glow on and shifts order-0 platforms. Power 1
        // doubles moveSpeed, raises jumpVel by a quarter, turns the glow off and shifts order-1
        // platforms.
        uiSound.PlayShiftSound();
        if(power == 0)
        {
            playerPower = 1;
            glow.Play();
            foreach(GameObject plat in platformList)
            {
                if(plat.GetComponent<PlatformBehaviour>() != null)
                {
                    plat.GetComponent<PlatformBehaviour>().PerspectiveShift(0);
                }
            }
        }
        else if(power == 1)
        {
            playerPower = 2;
            moveSpeed *= 2;
            jumpVel *= 1.25f;

            glow.Stop();
            foreach(GameObject plat in platformList)
            {
                if(plat.GetComponent<PlatformBehaviour>() != null)
                {
                    plat.GetComponent<PlatformBehaviour>().PerspectiveShift(1);
                }
            }
        }
    }

    public bool IsStaring(Vector3 lookHere)
    {
        // True when Xvel is zero or points from the player toward lookHere. Example: player at x
        // 10, target at 15 and positive Xvel give a negative product, so true.
        if(Xvel * (gameObject.transform.position.x - lookHere.x) <= 0)
        {
            return true;
        } else
        {
            return false;
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.CompareTag("MovingPlatform"))
        {
            // Parenting to the platform makes its movement carry the player; OnCollisionExit
            // clears it.
            gameObject.transform.parent = col.gameObject.transform;
        }
    }

    void OnCollisionExit(Collision col)
    {
        if(col.gameObject.CompareTag("MovingPlatform"))
        {
            gameObject.transform.parent = null;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("NPC"))
        {
            // Reads NPCTalker.character, so an NPC-tagged collider needs that component; a
            // character already talked to is skipped.
            if(col.gameObject.GetComponent<NPCTalker>().character == 0 && !charsTalked[0])
            {
                currentLine = -1;
                currentCharacter = 0;
                Dialogue();
            }
            if(col.gameObject.GetComponent<NPCTalker>().character == 1 && !charsTalked[1])
            {
                currentLine = -1;
                currentCharacter = 1;
                Dialogue();
            }
        }

        if(col.gameObject.CompareTag("EndTrigger"))
        {
            // EndOfGame freezes the player and sets cutsceneActive, so Interact cannot restart
            // dialogue during the fade.
            StartCoroutine(EndOfGame());
        }
    }
}
