/*
 * Trigger that teleports the player to warpHere and sends snowballs back to their start point
 * through Respawn.
 */
using UnityEngine;

public class WarpBack : MonoBehaviour
{
    [SerializeField] private Transform warpHere;

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            other.transform.position = warpHere.position;
        }
        if(other.gameObject.CompareTag("Snowball"))
        {
            other.GetComponent<SnowballBehaviour>().Respawn();
        }
    }
}
