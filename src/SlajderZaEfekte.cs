using UnityEngine;

public class SlajderZaEfekte : MonoBehaviour
{
	public Transform skripta_kontrola_efekata;
	// dete slajdera; dugme efekta n je njegovo dete n-1, sredina slajdera je na x = 0
	public Transform red_dugmadi;

	public void Kliknuto_dugme (int n) {
		skripta_kontrola_efekata.GetComponent<kontrolaEfekata> ().OdaberiEfekatPoIndeksu (n);
	}

	public void KliknutoSledeceDugme (int plusminus) {
		Kliknuto_dugme (skripta_kontrola_efekata.GetComponent<kontrolaEfekata> ().Get_Index_Efekta () + 1 + plusminus);
	}

	public void Plus_Minus_Postavljanje_Efekta (int n) {
		red_dugmadi.localPosition = new Vector3 (-red_dugmadi.GetChild (n - 1).localPosition.x, red_dugmadi.localPosition.y, red_dugmadi.localPosition.z);
	}
}
