/*
 * Keeps the latest instance in a static field so other scripts can call Die or NextLevel. Each
 * shows anim, waits two seconds, then loads either the given build index or the active scene again
 * by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneControl : MonoBehaviour
{
    public static SceneControl instance;
    public GameObject anim;

    void Start()
    {
        instance = this;
    }
    
    public void Die()
    {
        StartCoroutine(ChangeScene());
    }

    public void NextLevel(int i)
    {
        StartCoroutine(ChangeScene(i));
    }

    IEnumerator ChangeScene(int i)
    {
        anim.SetActive(true);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(i);
    }

    IEnumerator ChangeScene()
    {
        anim.SetActive(true);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    void Update()
    {
        
    }
}
