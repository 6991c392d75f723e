using UnityEngine;
using UnityEngine.SceneManagement;

public class Fades : MonoBehaviour
{
    Animator anim;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polls the base layer each frame until the "end" state is playing.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("end"))
        {
            SceneManager.LoadScene(1);
            // Removing this component keeps the load from repeating on later frames.
            Destroy(this);
        }
    }
}
