/*
 * A trigger that, when any collider enters, marks its door opened once, turns the door and itself
 * green, plays a clip and then removes this component.
 */
using UnityEngine;

public class ProvPass : Interactable
{

    public PasswordDoor door;
    // Use this for initialization
    void Start()
    {
        
    }
      
    public override void Interact()
    {
        if (door.opened)
            return;
        door.opened = true;
        door.GetComponent<MeshRenderer>().material.color = Color.green;
        GetComponent<MeshRenderer>().material.color = Color.green;
        SoundManager.instance.PlaySingle(0);
        Destroy(this);
    }

    void OnTriggerEnter(Collider col)
    {
        Interact();
        
    }

    // Update is called once per frame
    void Update()
    {  
    }
}
