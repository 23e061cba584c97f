/*
 * Lets the player drag a 2D rigidbody with the pointer; otherwise the body keeps its last offset
 * from the camera and follows it.
 */
using UnityEngine;

public class SimpleController : MonoBehaviour {

	public Camera cam;

	Rigidbody2D bdy;
	Vector3 wpos;
	Vector3 lpos;
	Vector3 npos;
	Vector2 spos;
	Transform mytr;
	Vector3 diff;

	bool swipe;
	// Use this for initialization
	void Start () {
		swipe = false;
		wpos = new Vector3();
		bdy = GetComponent<Rigidbody2D>();
		mytr = transform;
		diff = transform.position - cam.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(swipe){
			if(Input.GetMouseButtonUp(0)){
				swipe = false;
			}
			// Refreshed while dragging so the body resumes following from where it was released.
			diff = transform.position - cam.transform.position;
		}
		else{
			if(Input.GetMouseButtonDown(0)){
				swipe = true;
			}
			lpos = GetS2W(Input.mousePosition);
		}
	}

	Vector3 GetS2W(Vector2 spos){
		wpos.x = spos.x;
		wpos.y = spos.y;
		wpos.z = 10;
		return cam.ScreenToWorldPoint(wpos);
	}

	void FixedUpdate(){
		if(swipe){
			npos = GetS2W(Input.mousePosition);
			// Moves by the pointer's world delta: a pointer going from x 1 to 1.5 moves a body at
			// 2 to 2.5.
			spos.x = mytr.position.x + (npos.x - lpos.x);
			spos.y = mytr.position.y + (npos.y - lpos.y);
			bdy.MovePosition(spos);
			lpos = npos;
		}
		else{
			npos = cam.transform.position + diff;
			bdy.MovePosition(npos);
		}
	}
}
