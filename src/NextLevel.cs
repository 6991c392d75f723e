using UnityEngine;

public class NextLevel : MonoBehaviour {
    public int scene;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Any collider entering starts the fade, then loads the given scene.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        SoundManager.instance.PlaySingle(3);
        SceneControl.instance.NextLevel(scene);
    }
}
