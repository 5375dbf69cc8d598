using UnityEngine;

public class DeathBlow : MonoBehaviour {
	public GameObject DaethBlow1;
	public GameObject DaethBlow2;
	public GameObject DaethBlow3;
	public GameObject DaethBlow4;
	public GameObject DaethBlow5;
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Each AnimNFinish method is meant as an animation event and turns on its matching object 1.5
	/// seconds later.
	/// </summary>
	public void DeathBlowAnim1Finish () {
		// Invoke finds the method by name, so renaming a DeathBlowNCall method stops it being
		// called.
		Invoke( "DeathBlow1Call", 1.5f );
	}//void DeathBlowAnim1Finish() end
	
	public void DeathBlowAnim2Finish () {
		Invoke( "DeathBlow2Call", 1.5f );
	}//void DeathBlowAnim2Finish() end
	
	public void DeathBlowAnim3Finish () {
		Invoke( "DeathBlow3Call", 1.5f );
	}//void DeathBlowAnim3Finish() end
	
	public void DeathBlowAnim4Finish () {
		Invoke( "DeathBlow4Call", 1.5f );
	}//void DeathBlowAnim4Finish() end
	
	public void DeathBlowAnim5Finish () {
		Invoke( "DeathBlow5Call", 1.5f );
	}//void DeathBlowAnim5Finish() end
	
	public void DeathBlow1Call () {
		DaethBlow1.SetActive ( true );
	}//void DeathBlow1Call() end
	
	public void DeathBlow2Call () {
		DaethBlow2.SetActive ( true );
	}//void DeathBlow2Call() end
	
	public void DeathBlow3Call () {
		DaethBlow3.SetActive ( true );
	}//void DeathBlow3Call() end
	
	public void DeathBlow4Call () {
		DaethBlow4.SetActive ( true );
	}//void DeathBlow4Call() end
	
	public void DeathBlow5Call () {
		DaethBlow5.SetActive ( true );
	}//void DeathBlow5Call() end

}//public class DeathBlow : MonoBehaviour end
