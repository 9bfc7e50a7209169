using UnityEngine;

/// <summary>
/// Static handle, so FallDetector can reach the desk on a landing.
/// </summary>
public class Desk : MonoBehaviour {
	public static Desk instance;

	void Awake ()
	{
		instance = this;
	}
        
	// Use this for initialization
	void Start () {
		
	}
}
