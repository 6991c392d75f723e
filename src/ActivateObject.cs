using UnityEngine;

public class ActivateObject : Interactable
{
    public GameObject target, gota;
    // Use this for initialization
    void Start()
    {
    }

    public override void Interact()
    {
        target.SetActive(true);
        SoundManager.instance.PlaySingle(5);
        gota.SetActive(true);

        // Removes only this component, so later trigger entries do nothing while both objects stay
        // active.
        Destroy(this);
    }

    private void OnTriggerEnter(Collider col)
    {
        Interact();

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
