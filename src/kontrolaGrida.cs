/*
 * Shows the grid briefly: each enable or call restarts a 1.5 second timer, after which the object
 * deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class kontrolaGrida : MonoBehaviour
{
	const float vreme_prikaza = 1.5f;

	void OnEnable () {
		Prikazi_Efekat ();
	}

	// grid ostaje vidljiv jos vreme_prikaza od poslednjeg prikaza
	public void Prikazi_Efekat () {
		StopAllCoroutines ();
		StartCoroutine (Sakrij_Grid ());
	}

	IEnumerator Sakrij_Grid () {
		yield return new WaitForSeconds (vreme_prikaza);
		gameObject.SetActive (false);
	}
}
