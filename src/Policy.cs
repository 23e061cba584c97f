/*
 * Starts loading scene index 1 right away. If the agreement flag is stored in PlayerPrefs, the
 * scene activates at once and the policy panel is hidden; otherwise activation waits until Agree
 * stores the flag. ReadPolicy opens the policy link externally.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Policy : MonoBehaviour {

    AsyncOperation ao;
    public GameObject policy;
    public string link = "http://policy.example/privacypolicy";


	// Use this for initialization
	void Start () {
        
        ao = SceneManager.LoadSceneAsync(1);
        if (PlayerPrefs.GetInt("PolicyAgree", 0) == 1)
        {
            ao.allowSceneActivation = true;
            policy.SetActive(false);
            Camera.main.backgroundColor = Color.black;
            return;
        }
        ao.allowSceneActivation = false;

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ReadPolicy(){
        Application.OpenURL(link);
    }

    public void Agree()
    {
        PlayerPrefs.SetInt("PolicyAgree", 1);
        ao.allowSceneActivation = true;
    }
}
