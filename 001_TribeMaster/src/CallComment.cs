/*
 * Empty MonoBehaviour; its Awake hook does nothing.
 */
using UnityEngine;

public class CallComment : MonoBehaviour 
{
	void Awake(){
		
	}
}
