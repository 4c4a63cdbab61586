/*
 * Uses iTween to rotate the object about y by 0.3 of a turn (108°) over one second and back,
 * looping linearly forever; Update is empty.
 */
using UnityEngine;
using System.Collections;

public class EnergyBoxControl : MonoBehaviour
{
	
	void Start () 
	{
        Hashtable hash = new Hashtable();
        hash.Add("y", 0.3);
        hash.Add("time", 1f);
        hash.Add("looptype", iTween.LoopType.pingPong);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("movetopath", false);
        iTween.RotateBy(gameObject, hash);
	}
	
	
	void Update () 
	{
		
	}
}
