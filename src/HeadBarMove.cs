/*
 * Each late update, points this object the same way as the main camera so that it faces the
 * screen.
 */
using DG.Tweening;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

public class HeadBarMove : MonoBehaviour {

	GameObject go;
	void Start () {
		go = gameObject;
	}


	void LateUpdate(){
		
		var tempforward = Camera.main.transform.forward;
		go.transform.forward = tempforward;

		//改变缓慢起
		go.transform.forward = Vector3.Slerp(go.transform.forward,tempforward,10*Time.deltaTime);
	}
}
