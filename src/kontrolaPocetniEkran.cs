using UnityEngine;

public class kontrolaPocetniEkran : MonoBehaviour
{
	public GameObject Ekran_Crop;
	public GameObject Ekran_Slika;
	public GameObject Galerija;
	public Transform skripta_kontrola_efekata;

	// otvaranje cropa je skinulo efekat: vraca se sacuvani (od 1)
	public void CropovanaSlika () {
		Ekran_Slika.SetActive (true);
		skripta_kontrola_efekata.GetComponent<kontrolaEfekata> ().OdaberiEfekatPoIndeksu (PlayerPrefs.GetInt ("IndeksEfekta", 1));
	}

	public void IzKamereUGaleriju () {
		Galerija.SetActive (true);
	}

	// dugme back na ekranu slike
	public void IzKamereZaSlikuUCrop () {
		Podesavanja.trenutni_prelaz = Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_kamere_za_sliku_u_crop;
		Ekran_Slika.SetActive (false);
		Ekran_Crop.SetActive (true);
	}
}
