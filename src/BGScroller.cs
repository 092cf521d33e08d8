/*
 * Moves the object along its own up axis from where it started, wrapping every tileSizeZ units so
 * a tiled background loops.
 */
using UnityEngine;

public class BGScroller : MonoBehaviour {

	public float scrollSpeed;
	public float tileSizeZ;

	private Vector3 startPosition;

	void Start () {
		startPosition = transform.position;
	}
	
	void Update () {
		float newPosition = Mathf.Repeat (Time.time * scrollSpeed, tileSizeZ);
        transform.position = startPosition + transform.up * newPosition;
    }
}
