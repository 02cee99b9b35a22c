/*
 * Forwards a click released over this object's collider as a named message to a configured
 * GameObject.
 */
using UnityEngine;

public class ButtonConnectToServer : MonoBehaviour {

	public GameObject messageTo;
	public string message;
	
	void OnMouseUpAsButton()
	{
		messageTo.SendMessage (message);
	}

}
