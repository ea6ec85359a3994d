using UnityEngine;

/// <summary>
/// Holds only the character index that CharacterScript reads; the other members do nothing.
/// </summary>
public class NPCTalker : MonoBehaviour
{
    protected CharacterScript playerScript;

    public int character;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
        }    
    }

    void Dialogue()
    {

    }
}
