using UnityEngine;

public class MenuScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Loads build index 1, the same scene Restart reloads.
    /// </summary>
    public void Begin()
    {
        Application.LoadLevel(1);
    }
}
