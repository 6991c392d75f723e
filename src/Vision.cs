/*
 * A guard's vision trigger: the first time a suspicious player stays inside, it shows excl, fires
 * the parent animator trigger, stops the parent Walk and reloads the scene through
 * SceneControl.Die.
 */
using UnityEngine;

public class Vision : MonoBehaviour
{
    Animator anim;
    public GameObject excl;
    bool achou = false;
    // Use this for initialization
    void Start()
    {
        anim = GetComponentInParent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay(Collider col)
    {
        // achou makes detection happen once, so Die is not started again on later physics steps.
        if (achou)
            return;
        if (col.CompareTag("Player"))
        {
            if (col.GetComponent<PlayerControl>().suspicious)
            {
                excl.SetActive(true);
                anim.SetTrigger("Carai");
                achou = true;
                SceneControl.instance.Die();
                GetComponentInParent<Walk>().Stop();
            }
        }
    }
}
