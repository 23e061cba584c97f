/*
 * Exposes scene hooks to set the ball sprite frame, toggle the pump sprite and raise OnSceneEnd.
 */
using UnityEngine;
using UnityEngine.Events;



public class StartSceneController : MonoBehaviour {

	[SerializeField]
	private FrameSelector ballSelector;
	[SerializeField]
    private SpriteRenderer pump;

    public UnityEvent OnSceneEnd;

	public void SetBallFrame(int framenum)
	{
		ballSelector.SetFrame (framenum);
	}

	private void SceneEnd()
	{
		OnSceneEnd.Invoke ();
	}

    public void SetPumpVisible(int state)
    {
        // State 0 shows the pump; any other value hides it.
        pump.enabled = (state == 0);
    }


	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
