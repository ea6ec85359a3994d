/*
 * Moves this object up and down between its starting height and moveDistance above it at moveSpeed
 * units per second. The button field lets ButtonBehaviour find it.
 */
using UnityEngine;

public class ElevatorBehaviour : MonoBehaviour
{
    public float moveSpeed;
    public float moveDistance;
    private bool direction;
    private Vector3 initialPos;
    public int button;

    // Start is called before the first frame update
    void Start()
    {
        initialPos = this.transform.position;
        direction = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(direction == true)
        {
            // Direction flips on the frame a limit is passed. That frame does not move, and the
            // object can overshoot each end by up to one frame's step.
            if(this.transform.position.y < initialPos.y + moveDistance)
            {
                this.transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
            }
            else
            {
                direction = !direction;
            }
        }
        else 
        {
            if(this.transform.position.y > initialPos.y)
            {
                this.transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
            }
            else
            {
                direction = !direction;
            }
        }
    }
}
