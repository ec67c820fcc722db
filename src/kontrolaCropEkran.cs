/*
 * Runs the crop screen, where a gallery photo is fitted into a square view of an effects camera so
 * the user can move and pinch-zoom it before confirming or going back. On enable it sizes that
 * camera's viewport and strips any effect component through kontrolaEfekata. It then loads the
 * image at the path stored in PlayerPrefs into finalalnaSlikaMat and records the fitted scale and
 * pan limits. Update turns key, button and finger input into movement of SlikaPrava, and
 * Proveri_Polozaj_i_Skalu snaps it back inside those limits when fingers lift. Crop and Back hand
 * control to kontrolaPocetniEkran and disable this object, so the next enable reloads everything.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.Collections;


public class kontrolaCropEkran : MonoBehaviour
{
    public Transform skripta_kontrola_efekata;
	public GameObject Za_Animaciju_Naslova;
	public GameObject grid;
    public Transform dugme_back;
    public Transform dugme_crop;
    /// <summary>
    /// Button hit on press. A release acts only if it lands on this same button, so sliding off a
    /// button cancels it.
    /// </summary>
    Transform temp_transform;
    public Transform kolajder_za_sliku;

    Vector3 stara_sredina_pincha = new Vector3(0, 0, 0);
    Vector3 trenutna_pozicija_misa = new Vector3(0, 0, 0);

    /// <summary>
    /// Scale at which the image's shorter side exactly fills the camera height. UcitajSliku sets
    /// it, and it is the lower bound when snapping. It stays zero until an image has loaded.
    /// </summary>
    Vector3 minimalna_skala = new Vector3(0, 0, 0);

    /// <summary>
    /// True while a two-finger pinch is in progress or has not been fully released. It routes
    /// Update to the re-anchor or clamp branches as fingers lift.
    /// </summary>
    bool pinch_prethodno = false;
    public Transform temp_parent;

    float stara_distanca;

    bool prst_dole;
    bool prst_gore;

    /// <summary>
    /// Offset from the touch point to the image centre, taken on press so dragging keeps the image
    /// under the finger instead of jumping its centre to it.
    /// </summary>
    float razlika_po_x;
    float razlika_po_y;

    /// <summary>
    /// Half the overhang of the longer side at minimum scale. The image may move this far either
    /// way on that axis, and the shorter axis gets zero.
    /// </summary>
    float _za_krajnju_poz_po_x;
    float _za_krajnju_poz_po_y;

    public Transform skripta_pocetni_ekran;
    public Material finalalnaSlikaMat;

    public Transform SlikaPrava;
    public Camera KameraSaEfektima;

    /// <summary>
    /// Shows the grid overlay when a touch begins on the image. If the grid is already active,
    /// Prikazi_Efekat is called on its kontrolaGrida instead of re-activating it.
    /// </summary>
    private void PrikaziGrid()
    {
        if (!grid.activeInHierarchy)
        {
            grid.SetActive(true);
        }
        else
        {
            grid.GetComponent<kontrolaGrida>().Prikazi_Efekat();
        }
    }

    /// <summary>
    /// Order matters here: the camera rect is set and the effect removed before UcitajSliku reads
    /// KameraSaEfektima.orthographicSize to size the photo.
    /// </summary>
    private void OnEnable()
    {
		Podesi_Kameru ();
		// ZakacenaSkripta destroys any effect component it finds on the effects camera, so this
		// call is kept for that side effect and its result is ignored.
		if (skripta_kontrola_efekata.GetComponent<kontrolaEfekata> ().ZakacenaSkripta ()) {
			
		}
        UcitajSliku();
        PrikaziGrid();
		Animacija_Naslova ();
        // Resets the crop button to its released look in case the screen was left while it was
        // pressed.
        Prst_Gore_Crop();
    }

	/// <summary>
	/// Only the transition from the photo camera into crop animates the titles: Crop slides in from
	/// the left, Photo leaves to the right, and the static title is hidden until CekajKrajAnimacije
	/// restores it. Any other entry finishes running animations and shows the static title at once.
	/// </summary>
	void Animacija_Naslova () {
		if (Podesavanja.trenutni_prelaz == Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_kamere_za_sliku_u_crop) {
			Za_Animaciju_Naslova.SetActive (false);
			AnimacijeNaslova.Anim.Zavrsavaj_Animacije ();
			AnimacijeNaslova.Anim.Animiraj_Naslov (AnimacijeNaslova.Naslov.NaslovCrop, AnimacijeNaslova.Animacija.S_Leva);
			AnimacijeNaslova.Anim.Animiraj_Naslov (AnimacijeNaslova.Naslov.NaslovPhoto, AnimacijeNaslova.Animacija.Na_Desno);
			StartCoroutine (CekajKrajAnimacije());
		} else {
			AnimacijeNaslova.Anim.Zavrsavaj_Animacije ();
			Za_Animaciju_Naslova.SetActive (true);
		}
	}

	/// <summary>
	/// After a fixed 0.83 second wait, brings back the static title and stops the title animations.
	/// </summary>
	IEnumerator CekajKrajAnimacije () {
		yield return new WaitForSeconds (0.83f);
		Za_Animaciju_Naslova.SetActive (true);
		AnimacijeNaslova.Anim.Zavrsavaj_Animacije ();
	}

	/// <summary>
	/// Gives KameraSaEfektima a viewport that is square in pixels, placed in the upper part of the
	/// screen and lowered by 0.07 of the screen height. Aspect ratios not listed here leave the
	/// rect unchanged.
	/// </summary>
	void Podesi_Kameru () {
		float odnos_y = 0;
		float odnos_x = 0;
		float temp_x_odnos = 1.0f;
		if ((Podesavanja.myAspectRatio == Podesavanja.AspecRatio._10_16) ||
			(Podesavanja.myAspectRatio == Podesavanja.AspecRatio._8_15) ||
			(Podesavanja.myAspectRatio == Podesavanja.AspecRatio._9_15) ||
			(Podesavanja.myAspectRatio == Podesavanja.AspecRatio._10_16)) {
			// Full width with height equal to the screen width. For 1080x1920, odnos_y = 840/1920
			// = 0.4375, so the rect starts at y 0.3675 with height 0.5625, which is 1080 pixels.
			odnos_y = (float) (Screen.height - Screen.width) / Screen.height;
			KameraSaEfektima.rect = new Rect(0.0f, odnos_y - 0.07f, 1.0f, 1.0f - odnos_y);
		} else if ((Podesavanja.myAspectRatio == Podesavanja.AspecRatio._10_15)) {
			// Height is fixed at 0.625 of the screen, and the width fraction is chosen so the
			// pixels match. For 1536x2048, temp_x_odnos = 0.625*2048/1536 = 0.833 and odnos_x =
			// 0.083 centres it, giving 1280x1280.
			odnos_y = 3 / 8f;
			temp_x_odnos = ((1.0f - odnos_y) / Screen.width) * Screen.height;
			odnos_x = (1-temp_x_odnos)/2;
			KameraSaEfektima.rect = new Rect(odnos_x, odnos_y - 0.07f, temp_x_odnos, 1.0f - odnos_y);
		} else if ((Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)) {
			odnos_y = 3 / 8f;
			temp_x_odnos = ((1.0f - odnos_y) / Screen.width) * Screen.height;
			odnos_x = (1-temp_x_odnos)/2;
			KameraSaEfektima.rect = new Rect(odnos_x, odnos_y - 0.07f, temp_x_odnos, 1.0f - odnos_y);
		}
	}

    /// <summary>
    /// Swaps the crop button's first and second child to show its pressed look. Prst_Gore_Crop
    /// swaps them back.
    /// </summary>
    private void Prst_Dole_Crop()
    {
        dugme_crop.GetChild(0).gameObject.SetActive(false);
        dugme_crop.GetChild(1).gameObject.SetActive(true);
    }
    private void Prst_Gore_Crop()
    {
        dugme_crop.GetChild(1).gameObject.SetActive(false);
        dugme_crop.GetChild(0).gameObject.SetActive(true);
    }

    void Update()
    {
        // Escape and C act like the back and crop buttons, setting the same transition before
        // leaving the screen.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Podesavanja.trenutni_prelaz = Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_intent;
            Back();
        }
        if (Input.GetKeyUp(KeyCode.C))
        {
            Podesavanja.trenutni_prelaz = Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_kameru_za_sliku;
            Crop();
        }

        #region touch kontrola
        // Single touch with no pinch before it. Press and release are read through the mouse API,
        // which Unity raises for a single touch by default, while dragging is tracked every frame.
        if ((Input.touchCount == 1) && !pinch_prethodno)
        {
            stara_distanca = 0;
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform == dugme_crop)
                    {
                        temp_transform = dugme_crop;
                        prst_dole = false;
                        Prst_Dole_Crop();
                    }
                    if (hit.transform == dugme_back)
                    {
                        temp_transform = dugme_back;
                    }
                    if (hit.transform == kolajder_za_sliku)
                    {
                        trenutna_pozicija_misa = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        razlika_po_x = trenutna_pozicija_misa.x - SlikaPrava.transform.position.x;
                        razlika_po_y = trenutna_pozicija_misa.y - SlikaPrava.transform.position.y;
                        prst_dole = true;
                        PrikaziGrid();
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                Prst_Gore_Crop();
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // Acts only when the release lands on the same button that was pressed.
                    if ((hit.transform == temp_transform) && (hit.transform == dugme_crop))
                    {
                        Zvuci.mZvuci.Pusti_Zvuk_0();
                        Podesavanja.trenutni_prelaz = Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_kameru_za_sliku;
                        Crop();
                    }
                    if ((hit.transform == temp_transform) && (hit.transform == dugme_back))
                    {
                        Zvuci.mZvuci.Pusti_Zvuk_0();
                        Podesavanja.trenutni_prelaz = Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_intent;
                        Back();
                    }
                }
                // Snaps the image back inside bounds only if this touch was a drag of the image.
                if (prst_dole)
                {
                    Proveri_Polozaj_i_Skalu();
                }
                prst_dole = false;
            }
            // Moves the image in world space while keeping the press-time offset. For a press 0.3
            // to the right of centre, the centre stays 0.3 left of the finger.
            if (prst_dole)
            {
                trenutna_pozicija_misa = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                SlikaPrava.transform.position = new Vector3(trenutna_pozicija_misa.x - razlika_po_x, trenutna_pozicija_misa.y - razlika_po_y, SlikaPrava.transform.position.z);
            }
        }
        else if ((Input.touchCount == 0) && (pinch_prethodno))
        {
            pinch_prethodno = false;
            Proveri_Polozaj_i_Skalu();
        }
        else if ((Input.touchCount == 1) && (pinch_prethodno))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform == kolajder_za_sliku)
                {
                    trenutna_pozicija_misa = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    razlika_po_x = trenutna_pozicija_misa.x - SlikaPrava.transform.position.x;
                    razlika_po_y = trenutna_pozicija_misa.y - SlikaPrava.transform.position.y;
                    prst_dole = true;
                    pinch_prethodno = false;
                    Proveri_Polozaj_i_Skalu();
                }
            }
        }
        else if (Input.touchCount > 1)
        {
            var ray1 = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            var ray2 = Camera.main.ScreenPointToRay(Input.GetTouch(1).position);
            RaycastHit hit1, hit2;
            if (Physics.Raycast(ray1, out hit1) && Physics.Raycast(ray2, out hit2))
            {
                if ((hit1.transform == kolajder_za_sliku) && (hit2.transform == kolajder_za_sliku))
                {
                    PrikaziGrid();
                    pinch_prethodno = true;
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                    // Positive when the fingers move closer, which shrinks the image.
                    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                    // The step scales with the current size, so both axes change by the same
                    // fraction and the aspect is kept. At scale x 10 with the fingers 20 pixels
                    // closer, x becomes 10 - 20*0.05 = 9.
                    float temp_zoom_speed_x = 0.005f * SlikaPrava.transform.localScale.x;
                    float temp_zoom_speed_y = 0.005f * SlikaPrava.transform.localScale.y;

                    SlikaPrava.transform.localScale = new Vector3(SlikaPrava.transform.localScale.x - (deltaMagnitudeDiff * temp_zoom_speed_x), SlikaPrava.transform.localScale.y - (deltaMagnitudeDiff * temp_zoom_speed_y), SlikaPrava.transform.localScale.z);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Clamps the image after a gesture. At or below minimum scale on either axis, it resets to
    /// minimalna_skala and keeps position within the ±_za_krajnju_poz limits. Larger scales widen
    /// each limit by half the growth over minimum: with minimum 13.33x10 and x limit 1.667, a scale
    /// of 16x12 allows x within ±3 and y within ±1.
    /// </summary>
    public void Proveri_Polozaj_i_Skalu()
    {
        if ((SlikaPrava.transform.localScale.x <= minimalna_skala.x) || (SlikaPrava.transform.localScale.y <= minimalna_skala.y))
        {
            SlikaPrava.transform.localScale = minimalna_skala;
            float temp_pozitivan_za_poz_x = SlikaPrava.transform.localPosition.x;
            float temp_pozitivan_za_poz_y = SlikaPrava.transform.localPosition.y;
            if (SlikaPrava.transform.localPosition.x < -_za_krajnju_poz_po_x)
            {
                temp_pozitivan_za_poz_x = -_za_krajnju_poz_po_x;
            }
            if (SlikaPrava.transform.localPosition.x > _za_krajnju_poz_po_x)
            {
                temp_pozitivan_za_poz_x = _za_krajnju_poz_po_x;
            }
            if (SlikaPrava.transform.localPosition.y < -_za_krajnju_poz_po_y)
            {
                temp_pozitivan_za_poz_y = -_za_krajnju_poz_po_y;
            }
            if (SlikaPrava.transform.localPosition.y > _za_krajnju_poz_po_y)
            {
                temp_pozitivan_za_poz_y = _za_krajnju_poz_po_y;
            }
            SlikaPrava.transform.localPosition = new Vector3(temp_pozitivan_za_poz_x, temp_pozitivan_za_poz_y, SlikaPrava.transform.localPosition.z);

        }
        else
        {
            float temp_dodatni_trans_x = 0.5f * (SlikaPrava.transform.localScale.x - minimalna_skala.x);
            float temp_dodatni_trans_y = 0.5f * (SlikaPrava.transform.localScale.y - minimalna_skala.y);
            float temp_pozitivan_za_poz_x = SlikaPrava.transform.localPosition.x;
            float temp_pozitivan_za_poz_y = SlikaPrava.transform.localPosition.y;
            if (SlikaPrava.transform.localPosition.x < -(_za_krajnju_poz_po_x + temp_dodatni_trans_x))
            {
                temp_pozitivan_za_poz_x = -(_za_krajnju_poz_po_x + temp_dodatni_trans_x);
            }
            if (SlikaPrava.transform.localPosition.x > (_za_krajnju_poz_po_x + temp_dodatni_trans_x))
            {
                temp_pozitivan_za_poz_x = (_za_krajnju_poz_po_x + temp_dodatni_trans_x);
            }
            if (SlikaPrava.transform.localPosition.y < -(_za_krajnju_poz_po_y + temp_dodatni_trans_y))
            {
                temp_pozitivan_za_poz_y = -(_za_krajnju_poz_po_y + temp_dodatni_trans_y);
            }
            if (SlikaPrava.transform.localPosition.y > (_za_krajnju_poz_po_y + temp_dodatni_trans_y))
            {
                temp_pozitivan_za_poz_y = (_za_krajnju_poz_po_y + temp_dodatni_trans_y);
            }
            SlikaPrava.transform.localPosition = new Vector3(temp_pozitivan_za_poz_x, temp_pozitivan_za_poz_y, SlikaPrava.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Crop and Back both hand off to kontrolaPocetniEkran, then hide the grid and deactivate this
    /// screen. Update sets Podesavanja.trenutni_prelaz before calling either one.
    /// </summary>
    private void Crop()
    {
		skripta_pocetni_ekran.GetComponent<kontrolaPocetniEkran>().CropovanaSlika();
		grid.SetActive(false);
        gameObject.SetActive(false);
    }
    private void Back()
    {
		skripta_pocetni_ekran.GetComponent<kontrolaPocetniEkran>().IzKamereUGaleriju();
		grid.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets position and rotation, then loads the file whose path is stored in PlayerPrefs. If
    /// the file is missing, the previous texture, scale and limits stay in place.
    /// </summary>
    private void UcitajSliku()
    {
        SlikaPrava.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
        SlikaPrava.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        Texture2D tempTexture2d;
        byte[] Slika;
        string fileName = PlayerPrefs.GetString("putanja_do_slike_iz_galerije_uredjaja");
        if (File.Exists(fileName))
        {
            // The old texture is destroyed before the new one is assigned, so repeated visits do
            // not keep earlier images in memory.
            Destroy(finalalnaSlikaMat.mainTexture);
            finalalnaSlikaMat.mainTexture = null;
            Slika = File.ReadAllBytes(fileName);
            // LoadImage resizes the texture to the decoded image, so the 2x2 size given here does
            // not limit it.
            tempTexture2d = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            tempTexture2d.LoadImage(Slika);
            float tempX = tempTexture2d.width;
            float tempY = tempTexture2d.height;
            float tempOdnos;
            // The shorter side fills the camera height 2*orthographicSize and the longer side
            // keeps the ratio. For 4000x3000 with size 5, tempOdnos is 300 and the scale is
            // 13.33x10.
            if (tempX >= tempY)
            {
                tempOdnos = tempTexture2d.height / (2 * KameraSaEfektima.orthographicSize);
                float temp = tempTexture2d.width / tempOdnos;
                SlikaPrava.transform.localScale = new Vector3(temp, 2 * KameraSaEfektima.orthographicSize, 1);
            }
            else
            {
                tempOdnos = tempTexture2d.width / (2 * KameraSaEfektima.orthographicSize);
                float temp = tempTexture2d.height / tempOdnos;
                SlikaPrava.transform.localScale = new Vector3(2 * KameraSaEfektima.orthographicSize, temp, 1);
            }
            minimalna_skala = SlikaPrava.transform.localScale;
            // The pan limit on the long axis is half the overhang, (13.33 - 10)/2 = 1.667 for that
            // example. The short axis cannot move.
            if (tempX >= tempY)
            {
                _za_krajnju_poz_po_x = ((SlikaPrava.transform.localScale.x - SlikaPrava.transform.localScale.y) / 2);
                _za_krajnju_poz_po_y = 0;
            }
            else
            {
                _za_krajnju_poz_po_y = ((SlikaPrava.transform.localScale.y - SlikaPrava.transform.localScale.x) / 2);
                _za_krajnju_poz_po_x = 0;
            }
            finalalnaSlikaMat.mainTexture = tempTexture2d;
        }
    }
}
