/*
 * Controls a platform that slides back and forth along x and can fade in or out through its
 * material's _DissolveAmount, where 1 is fully dissolved and 0 fully solid. Start sets the initial
 * state from shiftBehaviour: 0 starts hidden and dissolved, 1 and 2 start visible.
 * PerspectiveShift starts the fade when its index equals shiftOrder, and Update steps both the
 * fade and the motion each frame.
 */
using UnityEngine;

public class PlatformBehaviour : MonoBehaviour
{
    public float moveSpeed;
    public float moveDistance;
    private bool direction;
    private Vector3 initialPos;
    public int shiftBehaviour; // 0: appears, 1: disappears

    private float dissolveSpeed;
    private float currentDissolve;
    private MeshRenderer render;
    private Collider colli;

    public int shiftOrder;
    public int button;

    // Start is called before the first frame update
    void Start()
    {
        dissolveSpeed = 0;

        render = this.gameObject.GetComponent<MeshRenderer>();
        colli = this.gameObject.GetComponent<Collider>();
        
        if(shiftBehaviour == 0)
        {
            render.enabled = false;
            colli.enabled = false;
            // Stays hidden and without a collider until a matching shift.
            render.material.SetFloat("_DissolveAmount", 1);
        }
        if(shiftBehaviour == 1)
        {
            render.enabled = true;
            colli.enabled = true;
            render.material.SetFloat("_DissolveAmount", 0);
        }
        if(shiftBehaviour == 2)
        {
            render.enabled = true;
            colli.enabled = true;
            render.material.SetFloat("_DissolveAmount", 0);
        }

        initialPos = this.transform.position;
        direction = true;
    }

    public void PerspectiveShift(int t)
    {
        // Behaviour 2, and any non-matching order, ignores the shift.
        if(t == shiftOrder)
        {
            if(shiftBehaviour == 0)
            {
                colli.enabled = true;
                render.enabled = true;
                // At 0.5 per second the fade from 1 to 0 takes about 2 seconds. The collider is on
                // at once, so the platform can be stood on while still fading in.
                dissolveSpeed = -0.5f;
            }
            if(shiftBehaviour == 1)
            {
                dissolveSpeed = 0.5f;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(dissolveSpeed < 0)
        {
            currentDissolve = render.material.GetFloat("_DissolveAmount");
            render.material.SetFloat("_DissolveAmount", currentDissolve + (dissolveSpeed * Time.deltaTime));
            // The test uses the value read before this frame's step, so the fade ends one frame
            // after crossing the threshold and then snaps to the exact end value.
            if(currentDissolve < 0.01f)
            {
                dissolveSpeed = 0;
                render.material.SetFloat("_DissolveAmount", 0);
            }
        }
        if(dissolveSpeed > 0)
        {
            currentDissolve = render.material.GetFloat("_DissolveAmount");
            render.material.SetFloat("_DissolveAmount", currentDissolve + (dissolveSpeed * Time.deltaTime));
            if(currentDissolve > 0.99f)
            {
                dissolveSpeed = 0;
                render.material.SetFloat("_DissolveAmount", 1);
                // A fade-out ends with both collider and renderer off.
                colli.enabled = false;
                render.enabled = false;
            }
        }

        if(direction == true)
        {
            // Moves back and forth between its start x and moveDistance to the right; like the
            // elevator, it can overshoot by one frame's step.
            if(this.transform.position.x < initialPos.x + moveDistance)
            {
                this.transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
            }
            else
            {
                direction = !direction;
            }
        }
        else 
        {
            if(this.transform.position.x > initialPos.x)
            {
                this.transform.Translate(Vector3.left * moveSpeed * Time.deltaTime);
            }
            else
            {
                direction = !direction;
            }
        }
    }
}
