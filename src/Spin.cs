/*
 * Each frame follows the player's position and spins 800 deg/s about Y, 500 about Z.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
	public GameObject player;

	private void Start()
	{
	}

	private void Update()
	{
		transform.position = player.transform.position;
		transform.eulerAngles += new Vector3(0f, 800f * Time.deltaTime, 500f * Time.deltaTime);
	}
}
