/*
 * Puts the default clip at its end at normal speed, then plays the Trance001 clip on the same
 * Animation component.
 */
using UnityEngine;

public class AnimationCotrol : MonoBehaviour
{
	private Animation _anim;

	//変身（変形）のアニメーション
	public void TranceRobot ()
	{
		_anim = GetComponent<Animation>();
		GetComponent<Animation>() [ GetComponent<Animation>().clip.name ].time = GetComponent<Animation>().clip.length;//終了位置
		GetComponent<Animation>() [ GetComponent<Animation>().clip.name ].speed = 1.0f;
		_anim.Play ("Trance001");
	}
}
