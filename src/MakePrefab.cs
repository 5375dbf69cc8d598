/*
 * On each left click, creates Prefab at the cursor one unit in front of the main camera, keeping
 * the prefab's own rotation.
 */
using UnityEngine;

public class MakePrefab : MonoBehaviour {

	public GameObject  Prefab;
	Vector3 clickPosition;

	void Start()
	{
	}

	void Update()
	{
		//もしクリックしたら
		if(Input.GetMouseButtonDown(0))
		{
			//プレハブを生成
			clickPosition = Input.mousePosition;
			clickPosition.z = 1f;

			Instantiate(Prefab, Camera.main.ScreenToWorldPoint(clickPosition), Prefab.transform.rotation);
		}
	}
}
