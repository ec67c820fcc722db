/*
 * Makes one audio source playable from anywhere through a static instance set in Awake.
 */
using UnityEngine;

public class Zvuci : MonoBehaviour
{
	public static Zvuci mZvuci;
	public Transform zvuk_0;

	void Awake () {
		mZvuci = this;
	}

	public void Pusti_Zvuk_0 () {
		zvuk_0.GetComponent<AudioSource> ().Play ();
	}
}
