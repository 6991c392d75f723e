using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PasswordDoor : Interactable
{

    public bool opened = false;
    // Use this for initialization
    void Start()
    {
        
    }

    public override void Interact()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any other collider or a suspicious player returns before opened is cleared, so the door keeps
    /// waiting; otherwise it opens once and opened resets.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (opened)
        {
            if (!col.CompareTag("Player") || col.transform.GetComponent<PlayerControl>().suspicious)
                return;
            StartCoroutine(Open());

        }
        opened = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (!opened)
        {
            SoundManager.instance.PlaySingle(2);
        }
    }

    IEnumerator Open()
    {
        SoundManager.instance.PlaySingle(1);
        // 50 steps of 0.1 lower the door by 5 units.
        for (int i = 0; i < 50; i++)
        {
            transform.Translate(Vector3.down * 0.1f);
            yield return new WaitForSeconds(0.01f);
        }
    }
}
