/*
 * Draws a sphere of radius 0.5 in the configured colour at the object's position, so the object
 * shows in the scene view.
 */
using UnityEngine;

public class ShowBallIcon : MonoBehaviour
{
	public Color _color = new Color(1.0f, 0.2f, 0.5f);

	void OnDrawGizmos() { 
		Gizmos.color = _color; 
		Gizmos.DrawSphere(transform.position, 0.5f); 
	} 
}
