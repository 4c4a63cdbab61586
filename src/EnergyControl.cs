/*
 * Bobs the object with iTween, moving it by 0.1 on y over one second and back, ping-ponging
 * linearly forever; Update is empty.
 */
using UnityEngine;
using System.Collections;

public class EnergyControl : MonoBehaviour
{
	
	void Start () 
	{
        Hashtable hash = new Hashtable();
        hash.Add("y", 0.1);
        hash.Add("time", 1f);
        hash.Add("looptype", iTween.LoopType.pingPong);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("movetopath",false);
        iTween.MoveBy(gameObject, hash);
	}
	
	
	void Update () 
	{
		
	}
}
