/*
 * Slides title objects sideways over a fixed time using coroutines. Awake stores each title's
 * starting local position as its home, so `naslovi` must be filled before Awake runs.
 * Animiraj_Naslov picks the offset range: S_Leva moves from 8 units left of home to home, and
 * Na_Desno moves from home to 8 units right. The coroutine shows the title and moves it each
 * frame. Zavrsavaj_Animacije stops every coroutine on this component and hides all titles.
 */
using UnityEngine;
using System.Collections;

public class AnimacijeNaslova : MonoBehaviour
{
	public static AnimacijeNaslova Anim;

	public enum Naslov { NaslovCrop, NaslovPhoto }
	public enum Animacija { S_Leva, Na_Desno }

	// po jedan naslov za svaki Naslov, istim redom
	public GameObject[] naslovi;
	Vector3[] mesta_naslova;

	const float trajanje = 0.8f;
	const float pomeraj = 8f;

	void Awake () {
		Anim = this;
		mesta_naslova = new Vector3[naslovi.Length];
		for (int i = 0; i < naslovi.Length; i++) {
			mesta_naslova[i] = naslovi[i].transform.localPosition;
		}
	}

	public void Animiraj_Naslov (Naslov naslov, Animacija animacija) {
		if (animacija == Animacija.S_Leva) {
			// The enum value is cast straight to an array index, so the order of `Naslov` members
			// must match the order of `naslovi`.
			StartCoroutine (Pomeraj_Naslov ((int) naslov, -pomeraj, 0));
		} else {
			StartCoroutine (Pomeraj_Naslov ((int) naslov, 0, pomeraj));
		}
	}

	IEnumerator Pomeraj_Naslov (int i, float od_x, float do_x) {
		naslovi[i].SetActive (true);
		for (float vreme = 0; vreme < trajanje; vreme += Time.deltaTime) {
			// Linear position by elapsed time. For example, with S_Leva at vreme 0.4, x = -8 + 8 *
			// 0.4 / 0.8 = -4 from home.
			naslovi[i].transform.localPosition = mesta_naslova[i] + new Vector3 (od_x + (do_x - od_x) * vreme / trajanje, 0, 0);
			yield return null;
		}
		// The loop ends before vreme reaches trajanje, so this sets the exact end offset.
		naslovi[i].transform.localPosition = mesta_naslova[i] + new Vector3 (do_x, 0, 0);
	}

	public void Zavrsavaj_Animacije () {
		StopAllCoroutines ();
		for (int i = 0; i < naslovi.Length; i++) {
			naslovi[i].SetActive (false);
		}
	}
}
