/*
 * Links a pressure button to the moving platform or elevator whose button number matches
 * platformNum. That platform stays hidden until a player or snowball rests on the button. Start
 * deactivates it; OnTriggerStay shows it, drops the button one unit and plays the on click once
 * per press; OnTriggerExit reverses all three.
 */
using UnityEngine;

public class ButtonBehaviour : MonoBehaviour
{
    private Vector3 initialPos;
    private Vector3 pressedPos;

    public bool pressed;
    public int platformNum;

    private GameObject buttonPlatform;
    private GameObject[] platforms;

    [SerializeField] private AudioClip buttonOn;
    [SerializeField] private AudioClip buttonOff;

    private AudioSource buttonClick;

    // Start is called before the first frame update
    void Start()
    {
        initialPos = this.transform.localPosition;
        // The pressed position is one unit below the starting local position.
        pressedPos.Set(initialPos.x, initialPos.y - 1f, initialPos.z);
        pressed = false;

        buttonClick = this.gameObject.GetComponent<AudioSource>();

        // FindGameObjectsWithTag returns only active objects. A platform already deactivated by
        // another button's Start with the same number is therefore not found here.
        platforms = GameObject.FindGameObjectsWithTag("MovingPlatform");
        foreach(GameObject platform in platforms)
        {
            PlatformBehaviour check = platform.GetComponent<PlatformBehaviour>();
            ElevatorBehaviour checkDeux = platform.GetComponent<ElevatorBehaviour>();
            if(check != null)
            {
                if(check.button == platformNum)
                {
                    // If several platforms match, each is deactivated, but only the last one found
                    // is kept and toggled by this button.
                    buttonPlatform = platform;
                    buttonPlatform.SetActive(false);
                }
            }
            if(checkDeux != null)
            {
                if(checkDeux.button == platformNum)
                {
                    buttonPlatform = platform;
                    buttonPlatform.SetActive(false);
                }
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if(col.gameObject.CompareTag("Snowball") || col.gameObject.CompareTag("Player"))
        {
            // OnTriggerStay fires every physics step; the pressed flag makes this run once per
            // press.
            if(pressed == false)
            {
                buttonClick.clip = buttonOn;
                buttonClick.Play();
                pressed = true;
                buttonPlatform.SetActive(true);
                this.transform.localPosition = pressedPos;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        // Any qualifying collider leaving releases the button. If another one is still on it, the
        // next OnTriggerStay presses it again.
        if(col.gameObject.CompareTag("Snowball") || col.gameObject.CompareTag("Player"))
        {
            buttonClick.clip = buttonOff;
            buttonClick.Play();
            pressed = false;
            buttonPlatform.SetActive(false);
            this.transform.localPosition = initialPos;
        }
    }
}
