/*
 * Runs a timed sortie sequence. One second after Start, it plays the sign sound and swaps the
 * display texture. Four seconds later it plays the WhiteOut animation, and one second after that
 * it hides Skip and loads the Battle scene.
 */
using UnityEngine;

public class Sortie : MonoBehaviour {
	// 経過時間
	public float timer;
	public GameObject WhiteOut;
	public GameObject Skip;
	public GameObject Display;
	public Texture Tex2;
	AudioSource audioSource;
	public AudioClip Sign;

void Start(){
	Invoke ("EF1", 1f);
}

	void Update () {
		timer += Time.deltaTime;
	}//void Update () end

	public void EF1(){
		GetComponent<AudioSource>().PlayOneShot(Sign);
		Display.GetComponent<Renderer>().materials [0].mainTexture = Tex2;
		Invoke ("EF2",4f);
	}
	public void EF2(){
		WhiteOut.GetComponent<Animation>().Play("WhiteOut");
		Invoke ("GoBattle", 1f);

	}
	public void GoBattle(){
		Skip.SetActive( false );
		Application.LoadLevel("Battle");
	}

}//public class Sortie : MonoBehaviour end
