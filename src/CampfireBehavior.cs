/*
 * Sends any snowball that enters this trigger back to its start point through Respawn.
 */
using UnityEngine;

public class CampfireBehavior : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Snowball"))
        {
            other.GetComponent<SnowballBehaviour>().Respawn();
        }
    }
}
