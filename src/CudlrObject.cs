/*
 * Keeps its GameObject alive across scene loads.
 */
using UnityEngine;

public class CudlrObject : MonoBehaviour {

	void Awake () 
	{
		DontDestroyOnLoad (this.gameObject);
	}
}
