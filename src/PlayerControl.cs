/*
 * Drives the player from mouse clicks: a raycast sends the NavMeshAgent to a clicked floor point
 * or transmission, or starts Transmit. Transmit hides the body, slides the player along the
 * clicked transmission's corners with the agent off, then drops it at the stored target and keeps
 * suspicious set for three more seconds, which Vision and PasswordDoor read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class PlayerControl : MonoBehaviour {

    NavMeshAgent agent;
    Animator anim;
    bool entrou = false;
    public bool suspicious;
    public Transform targetTransmission;
    Transform[] corners;
    // Use this for initialization
    void Start () {
        anim = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
        bodyRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
    }
    SkinnedMeshRenderer bodyRenderer;
    public GameObject[] elementos;
    public GameObject particles;
    int elem = 0;
    // Update is called once per frame
    void Update () {

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f))
            {
                if (hit.transform.CompareTag("Floor"))
                {
                    agent.destination = hit.point;
                }
                if (hit.transform.CompareTag("Transmission"))
                {
                    // Walks to a clicked transmission unless its pairedTransmission equals
                    // targetTransmission, which the transmission trigger the player stands in has
                    // set; in that case it transmits instead.
                    if(targetTransmission != hit.transform.GetComponent<Transmission>().pairedTransmission)
                    agent.destination = hit.point;
                    else
                    {
                        StartCoroutine(Transmit());
                        // Set after StartCoroutine but still in time, because Transmit reads
                        // corners and elem only after its first 0.7 second wait.
                        corners = hit.transform.GetComponent<Transmission>().corners;
                        elem = hit.transform.GetComponent<Transmission>().elem;
                    }
                }
            }
        }

        if (!agent.enabled)
            return;
        //Toca a animação caso esteja em movimento
        if (!agent.pathPending && agent.remainingDistance < 0.1f)
            anim.SetBool("Walk", false);
        else
            anim.SetBool("Walk", true);
    }


    IEnumerator Transmit()
    {
        entrou = true;
        // Copied at the start because Transmission.OnTriggerExit can null targetTransmission while
        // the player slides away.
        Vector3 targ = targetTransmission.position;
        suspicious = true;
        particles.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        agent.enabled = false;
        elementos[elem].SetActive(true);
        bodyRenderer.enabled = false;
        SoundManager.instance.PlayTransmission(elem);
        for(int i = 0; i < corners.Length;i++)
        {
            Vector3 last = transform.position;
            for(int j = 0; j < 100;j++)
            {
                // j stops at 99, so each corner is reached only to 0.99 of the way, and the next
                // segment starts from wherever this one ended.
                transform.position = Vector3.Lerp(last, corners[i].position, j/100f);
                yield return new WaitForSeconds(0.001f);
            }
        }
        entrou = false;
        yield return new WaitForSeconds(0.05f);
        bodyRenderer.enabled = true;
        SoundManager.instance.stopTransmission();
        elementos[elem].SetActive(false);
        transform.position = targ;
        agent.enabled = true;
        yield return new WaitForSeconds(3f);
        // If a newer Transmit is mid-travel, entrou is true, so this older run leaves suspicious
        // and particles for the newer one to clear.
        if (entrou)
            yield break;

        suspicious = false;
        particles.SetActive(false);
        yield break;
    }

}
