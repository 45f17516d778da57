/*
 * Scrolls the Map- and Background-tagged objects left each frame at separate speeds while a caller
 * runs MapMove as a coroutine, after Start has found them.
 */
using UnityEngine;
using System.Collections;

public class csMapManager : MonoBehaviour {
	Transform mapTf;
	Transform backTf;
	static csMapManager inst;
	
	public float speed = 2.0f;
	public float backSpeed = 1.0f;
	
	//맵 트랜스폼 공개
	public Transform MapTf
	{
		get { return mapTf; }
	}
	
	//싱글톤 구현
	static public csMapManager Inst
	{
		get {
			if(inst == null)
			{
				inst = FindObjectOfType<csMapManager>();
			}
			return inst;
		}
	}
	


	void Start () {
		//맵
		mapTf = GameObject.FindWithTag("Map").transform;
		backTf = GameObject.FindWithTag("Background").transform;
	}
		
	public IEnumerator MapMove () {
		
		while (true) {
			
			// Yielding first delays movement to the next frame.
			yield return null;
			
			if (mapTf != null) // 맵 움직이기
			{
				// Multiplying by deltaTime makes speed per second: 2 means 2 units left each
				// second.
				mapTf.Translate(Vector3.left * Time.deltaTime * speed, Space.World);
			}
			
			if (backTf != null)// 뒷배경 움직이기
			{
				backTf.Translate(Vector3.left * Time.deltaTime * backSpeed, Space.World);
			}		
		}
		
	}
}
