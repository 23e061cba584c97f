/*
 * Shows one frame of a FrameSet on a sprite renderer and copies the set's tail sprite to an
 * optional tail renderer. Assigning frameSet redraws it at once with defaultFrame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameSelector : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer srender;
    public int defaultFrame;

    [SerializeField]
    private FrameSet _frameset;
    [SerializeField]
    private SpriteRenderer tailObject;
    public FrameSet frameSet { 
        get => _frameset;
        set { 
            _frameset = value; 
            SetFrame(defaultFrame);
        }
    }

    // Use this for initialization
    void Start () {
        if (srender == null)
            srender = GetComponent<SpriteRenderer>();

        SetFrame(defaultFrame);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetFrame (int framenum) {
        // Looked up here as well, because the frameSet setter can call SetFrame before Start has
        // run.
        if (srender == null)
            srender = GetComponent<SpriteRenderer>();

        if (srender != null)
            srender.sprite = _frameset.frames[framenum];

        if (null != tailObject)
            tailObject.sprite = _frameset.tail;
    }
}
