/*
 * Exposes the scene's controller and a fall-detector collider through a static instance.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	public static GameController instance;

	public Collider2D stickmanFallDetector;

	void Awake()
	{
		instance = this;
	}

	public void OnAirCatched()
	{
	}
}
