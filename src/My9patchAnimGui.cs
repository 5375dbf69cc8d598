/*
 * Drives the opening as a small state machine. OnEnable captures the target size and sets START
 * (or END for NONE), Update calls OpenAnim every frame, and OpenAnim grows sizeDelta until it
 * reaches the target, then sets END. Each step adds MaxWidth or MaxHeight times OpenAnimSpeed
 * times deltaTime, so one axis takes about 1/OpenAnimSpeed seconds. AMBI grows both axes together,
 * while WIDTH_HEIGHT and HEIGHT_WIDTH grow one axis after the other and take about twice as long.
 * FINISH is never set here; GetAnimCase and SetAnimCase let other code read or force the state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grows the window image from zero to its authored size each time it is enabled, then shows
/// Contents; type NONE shows both at once. The authored sizeDelta is captured in OnEnable, so it
/// must be final before activation.
/// </summary>
public class My9patchAnimGui : MonoBehaviour {
	public enum ANIMATION_CASE {
		PREPARE,
		START,
		END,
		FINISH
	}
	
	public enum ANIMATION_TYPE {
		NONE,
		AMBI,
		WIDTH_HEIGHT,
		HEIGHT_WIDTH
	}
	
	//--------------------------------------------------
	//パブリック変数
	public ANIMATION_TYPE	Type = ANIMATION_TYPE.AMBI; 
	
	/// <summary>
	/// Fraction of the full size added per second; 10 means each axis opens in roughly 0.1 seconds.
	/// </summary>
	public float OpenAnimSpeed = 10.0f; //アニメーションスピード
	
	public Image WindowImage = null;
	
	//--------------------------------------------------
	//プライベート変数
	private ANIMATION_CASE AnimCase; 

	/// <summary>
	/// Stored as int, so a fractional authored size is truncated; for example, 300.6 becomes 300.
	/// </summary>
	private int MaxWidth;
	private int MaxHeight;

	public GameObject Contents;


	//--------------------------------------------------
	//関数
	public ANIMATION_CASE GetAnimCase(){
		return AnimCase;
	}
	
	public void SetAnimCase(ANIMATION_CASE ac){
		AnimCase = ac;
	}
	
	void Start () {
		
	}
	
	void Update () {
		OpenAnim();
	}
	
	public void OnEnable(){
		// Init must run first: it records the size and zeroes it before the type check decides how
		// to open.
		Init ();
		
		if(Type == ANIMATION_TYPE.NONE){
			AnimCase = ANIMATION_CASE.END;
			WindowImage.GetComponent<RectTransform>().sizeDelta = new Vector2(MaxWidth, MaxHeight);
			Contents.SetActive(true);
		}
		else {
			AnimCase = ANIMATION_CASE.START;
		}
	}
	
	public void SetEnabled(bool flg){
		// Only toggles the Image component; the animation state and Contents are not affected.
		WindowImage.enabled = flg;
	}
	
	private void Init()
	{
		// Takes whatever size the image has now as the target. If the object is disabled
		// mid-animation, the next OnEnable takes the partial size as the full size.
		MaxWidth = (int)WindowImage.GetComponent<RectTransform>().sizeDelta.x;
		MaxHeight = (int)WindowImage.GetComponent<RectTransform>().sizeDelta.y;
		
		AnimCase = ANIMATION_CASE.PREPARE;
		
		WindowImage.GetComponent<RectTransform>().sizeDelta = new Vector2(0.0f,0.0f);
		Contents.SetActive(false);
	}
	
	private void OpenAnim () {
		if(AnimCase == ANIMATION_CASE.START)
		{
			Vector2 s = WindowImage.GetComponent<RectTransform>().sizeDelta;
			Vector2 t;
			// Example: MaxWidth 400, speed 10 and deltaTime 0.016 give 64 per frame. After six
			// frames the width is 384, and the seventh frame clamps it to 400.
			t.x = MaxWidth * OpenAnimSpeed * Time.deltaTime;
			t.y = MaxHeight * OpenAnimSpeed * Time.deltaTime;
			
			if(Type == ANIMATION_TYPE.AMBI)
			{
				if(s.x < MaxWidth)
				{
					s.x += t.x;
					if(MaxWidth < s.x)
					{
						s.x = MaxWidth;
					}
				}
				if(s.y < MaxHeight)
				{
					s.y += t.y;
					if(MaxHeight < s.y)
					{
						s.y = MaxHeight;
					}
				}
				
				// Ends only when both axes are full; an axis that is already full is left
				// untouched.
				if(MaxWidth <= s.x && MaxHeight <= s.y)
				{
					AnimCase = ANIMATION_CASE.END;
				}
			}
			else if(Type == ANIMATION_TYPE.WIDTH_HEIGHT)
			{
				if(s.x < MaxWidth)
				{
					s.x += t.x;
					if(MaxWidth < s.x)
					{
						s.x = MaxWidth;
					}
				}
				else if(s.y < MaxHeight)
				{
					// Height grows only on frames after the width is full, and END is set one
					// frame later still, when both checks fail.
					s.y += t.y;
					if(MaxHeight < s.y)
					{
						s.y = MaxHeight;
					}
				}
				else{
					AnimCase = ANIMATION_CASE.END;
				}
			}
			else if(Type == ANIMATION_TYPE.HEIGHT_WIDTH)
			{
				if(s.y < MaxHeight)
				{
					s.y += t.y;
					if(MaxHeight < s.y)
					{
						s.y = MaxHeight;
					}
				}
				else if(s.x < MaxWidth)
				{
					s.x += t.x;
					if(MaxWidth < s.x)
					{
						s.x = MaxWidth;
					}
				}
				else{
					AnimCase = ANIMATION_CASE.END;
				}
			}
			
			// Snaps to the exact size to clear any float error, then shows Contents.
			if(AnimCase == ANIMATION_CASE.END)
			{
				s.x = MaxWidth;
				s.y = MaxHeight;
				Contents.SetActive(true);
			}
			
			// Written back on each START frame. Once the state is END, Update no longer changes
			// the size, so later size edits are kept.
			WindowImage.GetComponent<RectTransform>().sizeDelta = s;
		}
	}
}
