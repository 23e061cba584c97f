using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Loads the main scene by its name, so that name must match a scene in the build settings.
    /// </summary>
    public void StartNew(){
        SceneManager.LoadScene ("MainScene");
    }

}
