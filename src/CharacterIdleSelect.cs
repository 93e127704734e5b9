/*
 * Once a second, a coroutine started in Start sets the Animator's "idleRandom" float to a new
 * random value between 0 and 1.
 */
using UnityEngine;
using System.Collections;

public class CharacterIdleSelect : MonoBehaviour
{
	void Start ()
	{
		StartCoroutine (idleSelect());
	}
		
	void Update () {
		
	}

	IEnumerator idleSelect()
	{
		Animator animator = 	GetComponent<Animator>();
		while (true)
		{
			animator.SetFloat("idleRandom", Random.value);
			yield return new WaitForSeconds (1f);
		}
	}
}
