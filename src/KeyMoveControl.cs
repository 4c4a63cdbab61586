/*
 * Moves the object linearly to a fixed world point over 3 seconds with iTween. When the move
 * completes, OnMoveEnd sets SaveDataManager.KeyMoveFinish to 1 and destroys the whole object.
 */
using UnityEngine;
using System.Collections;

public class KeyMoveControl : MonoBehaviour
{
	
	void Start () 
	{
        Hashtable hash = new Hashtable();
        hash.Add("time", 3f);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("oncomplete", "OnMoveEnd");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("position", new Vector3(-0.75f, 0.4f, 19.45f));
        iTween.MoveTo(gameObject, hash);
	}

    void OnMoveEnd()
    {
        SaveDataManager.KeyMoveFinish = 1;
        Destroy(gameObject);
    }
}
