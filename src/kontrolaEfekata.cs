/*
 * Manages the photo effect on the effects camera, with brojac as the shared 0-based state, -1
 * until the first selection. Step selection from buttons or Space goes through SlajderZaEfekte.
 * OdaberiEfekatPoIndeksu takes a 1-based index, removes the current effect, wraps the index,
 * stores it in PlayerPrefs and Podesavanja, and attaches a fresh CameraFilterPack_Vision_Tunnel
 * with that preset. ZakacenaSkripta both detects and destroys the attached component, and the crop
 * screen calls it to clear the effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class kontrolaEfekata : MonoBehaviour
{
    List<string> fajlovi_ = new List<string>();

	public GameObject kamera_sa_efektom;
    public Transform dugme_sledeci_efekat;
    public Transform dugme_prethodni_efekat;
    public TextMesh redni_broj_i_ime;
    public TMPro.TextMeshPro redni_broj_i_ime_tmpro;
    public GameObject Galerija;
    public Transform Slajder_i_kliker;

	/// <summary>
	/// Component type names searched for and removed by ZakacenaSkripta. Every preset in
	/// ZakaciSkriptu uses the one type listed here.
	/// </summary>
	string[] efekti_strings = new string [] {
		"CameraFilterPack_Vision_Tunnel"
	};
    /// <summary>
    /// Name of the last component removed by ZakacenaSkripta.
    /// </summary>
    string zakacena_skripta = "";

    /// <summary>
    /// Current 0-based effect index. A value of -1 means no effect has been chosen yet, and
    /// Get_Index_Efekta returns it as is.
    /// </summary>
    int brojac = -1;

	public int Get_Index_Efekta () {
		return brojac;
	}

    void Start()
    {
        
    }

    void Update()
    {
        //OVO JE DA BIH AUTOMATSKI MOGAO SA WIN KOMPA DA SLIKAM!!!!
        if (Input.GetKey(KeyCode.Space))
        {
            // GetKey is true on every frame the key is held, so holding Space advances one effect
            // per frame.
            OdaberiEfekat(1);
        }
        // A tap released on the next or previous button steps by one through the slider. The
        // raycast uses Camera.main.
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform == dugme_sledeci_efekat)
                {
                    OdaberiEfekat(1);
                }
                else if (hit.transform == dugme_prethodni_efekat)
                {
                    OdaberiEfekat(-1);
                }
            }
        }
    }

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the +1 makes every index from 1
	/// to ukupan_broj_efekata possible. The result is passed to the slider as if it were clicked.
	/// </summary>
	public void ShuffleEffect () {
		Slajder_i_kliker.GetComponent<SlajderZaEfekte> ().Kliknuto_dugme(Random.Range (1, Podesavanja.ukupan_broj_efekata+1));
	}
	/// <summary>
	/// Takes a 1-based index, as the slider and PlayerPrefs use, and converts it to the 0-based
	/// brojac before removing the old effect and attaching the new one.
	/// </summary>
	public void OdaberiEfekatPoIndeksu (int indeks) {
		indeks--;
		// ZakacenaSkripta has already removed the attached effect by the time it returns true.
		if (ZakacenaSkripta ()) {
			SkloniSkriptu ();
		}
		brojac = indeks;
		ProveriBrojac ();
		// The slider gets the 1-based index after wrapping, so it shows the index actually
		// applied.
		Slajder_i_kliker.GetComponent<SlajderZaEfekte>().Plus_Minus_Postavljanje_Efekta(brojac + 1);
		ZakaciSkriptu ();
	}

    /// <summary>
    /// Wraps out-of-range indices to the other end rather than by modulo: with 14 effects, 14 or 20
    /// becomes 0, and -1 or -5 becomes 13. It saves the 1-based index under IndeksEfekta and the
    /// 0-based one in Podesavanja.indeks_efekta.
    /// </summary>
    void ProveriBrojac()
    {
        if (brojac >= Podesavanja.ukupan_broj_efekata) brojac = 0;
        if (brojac < 0) brojac = Podesavanja.ukupan_broj_efekata - 1;
		PlayerPrefs.SetInt("IndeksEfekta", brojac+1);
		Podesavanja.indeks_efekta = brojac;
    }

    /// <summary>
    /// Forwards +1 or -1 to SlajderZaEfekte rather than changing brojac here.
    /// </summary>
    public void OdaberiEfekat(int plusminus)
    {
        Slajder_i_kliker.GetComponent<SlajderZaEfekte>().KliknutoSledeceDugme(plusminus);
    }

    /// <summary>
    /// Attaches the effect at the end of the current frame instead of immediately.
    /// </summary>
    IEnumerator ZakaciSkriptuKorutina()
    {
        yield return new WaitForEndOfFrame();
        ZakaciSkriptu();
    }
	/// <summary>
	/// Despite reading like a check, this destroys every listed effect component found on
	/// kamera_sa_efektom and returns whether any existed. DestroyImmediate removes it at once, so
	/// the AddComponent and GetComponent calls that follow in ZakaciSkriptu see only the new
	/// instance.
	/// </summary>
	public bool ZakacenaSkripta () {
		bool Zak_Skrip = false;
		for (int i = 0; i < efekti_strings.Length; i++) {
			if (kamera_sa_efektom.GetComponent (efekti_strings[i]) != null) {
				Zak_Skrip = true;
				zakacena_skripta = efekti_strings[i];
				DestroyImmediate (kamera_sa_efektom.GetComponent (zakacena_skripta));
			}
		}
		return Zak_Skrip;
	}
	void SkloniSkriptu () {

	}
    /// <summary>
    /// Each case adds a CameraFilterPack_Vision_Tunnel and sets Value, Value2 and Intensity to a
    /// preset, giving 14 presets for indices 0 to 13. Any other index only logs and attaches
    /// nothing. The previous effect is expected to be removed first.
    /// </summary>
    void ZakaciSkriptu()
    {
        switch (brojac)
        {
            case 0:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 1f;
                break;

            case 1:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 1f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.41f;
                break;

            case 2:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0.64f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0.96f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.24f;
                break;

            case 3:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 1f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0.96f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.24f;
                break;

            case 4:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 1f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.65f;
                break;

            case 5:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0.25f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.65f;
                break;

            case 6:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0.32f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0.29f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.02f;
                break;

            case 7:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0.23f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.31f;
                break;

            case 8:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0.22f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.16f;
                break;

            case 9:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.3f;
                break;

            case 10:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.5f;
                break;

            case 11:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 1f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 1f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.33f;
                break;

            case 12:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0.81f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 1f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.16f;
                break;

            case 13:
                kamera_sa_efektom.AddComponent<CameraFilterPack_Vision_Tunnel>();
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value = 0.23f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Value2 = 0f;
                kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel>().Intensity = 0.53f;
                break;

            default:
                Debug.Log("Defaultni efekat");
                break;
        }

        // The label is set for any brojac, including indices with no preset, so
        // imena_efekata_upper needs an entry at that index.
        redni_broj_i_ime.text = Podesavanja.imena_efekata_upper[brojac];
        redni_broj_i_ime_tmpro.text = Podesavanja.imena_efekata_upper[brojac];
    }
}
