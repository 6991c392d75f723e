using UnityEngine;

public abstract class Interactable : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// Subclasses override this; the base version only logs a message.
    /// </summary>
    public virtual void Interact()
    {
        Debug.Log("BELZA PARÇA E` NOIS");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
