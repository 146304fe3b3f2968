/*
 * Draws one button per listed animation clip; pressing it switches the attached Animator to that
 * clip at once.
 */
using UnityEngine;

public class BreastUpdate : MonoBehaviour 
{
    public AnimationClip[] animations;
	
    Animator anim;		
	
    public float delayWeight;	
	
	void Start () 
    {
		anim = GetComponent<Animator>();				
	}
	
	void OnGUI () 
    {
		foreach (AnimationClip clip in animations) 
        {
			if (GUILayout.Button (clip.name)) 
            {
				// This looks up an Animator state by the clip's name, so that state must share the
				// clip's name.
				anim.CrossFade(clip.name, 0.0f);					
			}				
		} 
	}
	
	void Update () 
    {
	}
}
