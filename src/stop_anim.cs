using UnityEngine;

/// <summary>
/// 変形ロボを直立不動で、不気味な感覚で固定するスクリプト 
/// </summary>
public class stop_anim : MonoBehaviour
{
	private Animation _anim;

	// Use this for initialization
	void Start ()
	{
		_anim = GetComponent<Animation>();
		// Holds the clip at its last frame with speed 0, so the robot stays frozen in its final
		// pose.
		GetComponent<Animation>() [ GetComponent<Animation>().clip.name ].time  = GetComponent<Animation>().clip.length;//終了位置
		GetComponent<Animation>() [ GetComponent<Animation>().clip.name ].speed = 0.0f;
		_anim.Play ("Transe");
	}//void Start () end
}
