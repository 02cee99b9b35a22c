/*
 * Holds the last awoken instance statically; its isMyQueue flag starts false.
 */
using UnityEngine;

public class ServerController : MonoBehaviour
{
	public static ServerController serverController;
	public bool isMyQueue;

	void Awake()
	{
		serverController = this;
	}
}
