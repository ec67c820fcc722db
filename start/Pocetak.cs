// The start: plays Unity's part for the scripts of src/ on the stand-in engine of stubs/. It builds the scene
// in code as the Unity scene would, then turns typed commands into the frames of input that a device would give.
// Main camera: 100 screen pixels a world unit, the screen's middle at (0, 0).
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds the object hierarchy under a root that stays inactive while references are wired. Under
/// Unity's rules, Awake and OnEnable then run only after fields such as `naslovi` are set.
/// </summary>
public class Scena
{
	/// <summary>
	/// Length of one frame in seconds. Every simulated frame advances time by this amount, and
	/// `wait` converts seconds into a count of these frames.
	/// </summary>
	public const float okvir = 1 / 30f;
	public readonly GameObject ekran_crop, ekran_slika, galerija, grid, naslov, kamera_sa_efektom;
	public readonly GameObject[] naslovi;
	public readonly Transform slika, dugme_crop, red_dugmadi;
	public readonly Camera kamera_efekti;
	public readonly Material materijal = new Material ();
	public readonly TextMesh labela;
	public readonly TMPro.TextMeshPro labela_tmpro;
	public readonly AudioSource zvuk;
	readonly kontrolaEfekata efekti;
	readonly kontrolaPocetniEkran pocetni;

	public Scena (int sirina, int visina)
	{
		Engine.Reset ();
		// Static settings outlive a scene, so the transition is reset to the one used when the app
		// starts from the gallery.
		Podesavanja.trenutni_prelaz = Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_intent;
		Screen.width = sirina;
		Screen.height = visina;
		var koren = new GameObject ("Scena");
		koren.SetActive (false);
		var kamera = Objekat ("Main Camera", koren, z: -10);
		kamera.tag = "MainCamera";
		// At 100 pixels per world unit, the orthographic size is half the screen height in units,
		// e.g. 1280 / 200 = 6.4.
		kamera.AddComponent<Camera> ().orthographicSize = visina / 200f;
		kamera_sa_efektom = Objekat ("KameraSaEfektima", koren);
		kamera_efekti = kamera_sa_efektom.AddComponent<Camera> ();
		kamera_efekti.orthographicSize = 3.6f;
		slika = Objekat ("SlikaPrava", kamera_sa_efektom, z: 1).transform;
		galerija = Objekat ("Galerija", koren);
		grid = Objekat ("Grid", koren, y: 1.9f);
		grid.AddComponent<kontrolaGrida> ();
		// The grid starts hidden, so its OnEnable timer runs only when it is shown.
		grid.SetActive (false);

		var zvuci = Objekat ("Zvuci", koren).AddComponent<Zvuci> ();
		zvuci.zvuk_0 = Objekat ("Zvuk0", zvuci.gameObject).transform;
		zvuk = zvuci.zvuk_0.gameObject.AddComponent<AudioSource> ();
		var animacije = Objekat ("AnimacijeNaslova", koren, y: 5.5f).AddComponent<AnimacijeNaslova> ();
		naslovi = new GameObject[] { Objekat ("NaslovCrop", animacije.gameObject), Objekat ("NaslovPhoto", animacije.gameObject) };
		animacije.naslovi = naslovi;
		naslovi[0].SetActive (false);
		naslovi[1].SetActive (false);

		ekran_slika = Objekat ("EkranSlika", koren);
		efekti = ekran_slika.AddComponent<kontrolaEfekata> ();
		efekti.kamera_sa_efektom = kamera_sa_efektom;
		efekti.dugme_sledeci_efekat = Objekat ("DugmeSledeci", ekran_slika, 2.5f, -3, 0, 1.6f, 1).transform;
		efekti.dugme_prethodni_efekat = Objekat ("DugmePrethodni", ekran_slika, -2.5f, -3, 0, 1.6f, 1).transform;
		efekti.redni_broj_i_ime = labela = Objekat ("Labela", ekran_slika, y: 5.5f).AddComponent<TextMesh> ();
		efekti.redni_broj_i_ime_tmpro = labela_tmpro = Objekat ("LabelaTMPro", ekran_slika, y: -4.5f).AddComponent<TMPro.TextMeshPro> ();
		efekti.Galerija = galerija;
		var slajder = Objekat ("Slajder", ekran_slika, y: -1.5f).AddComponent<SlajderZaEfekte> ();
		efekti.Slajder_i_kliker = slajder.transform;
		slajder.skripta_kontrola_efekata = ekran_slika.transform;
		slajder.red_dugmadi = red_dugmadi = Objekat ("RedDugmadi", slajder.gameObject).transform;
		// Button n sits at x = n - 1 as child n - 1, so centering effect 5 moves the row to x =
		// -4.
		for (int n = 1; n <= Podesavanja.ukupan_broj_efekata; n++)
			Objekat ("Efekat" + n, red_dugmadi.gameObject, x: n - 1);
		// Both screens start inactive; the `gallery` command is what activates the crop screen.
		ekran_slika.SetActive (false);

		ekran_crop = Objekat ("EkranCrop", koren);
		var crop = ekran_crop.AddComponent<kontrolaCropEkran> ();
		pocetni = Objekat ("PocetniEkran", koren).AddComponent<kontrolaPocetniEkran> ();
		pocetni.Ekran_Crop = ekran_crop;
		pocetni.Ekran_Slika = ekran_slika;
		pocetni.Galerija = galerija;
		pocetni.skripta_kontrola_efekata = crop.skripta_kontrola_efekata = ekran_slika.transform;
		crop.skripta_pocetni_ekran = pocetni.transform;
		crop.Za_Animaciju_Naslova = naslov = Objekat ("Za_Animaciju_Naslova", ekran_crop, y: 5.5f);
		crop.grid = grid;
		crop.dugme_crop = dugme_crop = Objekat ("DugmeCrop", ekran_crop, 2, -4.5f, 0, 1.6f, 1).transform;
		Objekat ("Gore", dugme_crop.gameObject);
		Objekat ("Dole", dugme_crop.gameObject);
		crop.dugme_back = Objekat ("DugmeBack", ekran_crop, -2, -4.5f, 0, 1.6f, 1).transform;
		crop.kolajder_za_sliku = Objekat ("KolajderZaSliku", ekran_crop, 0, 1.9f, 0, 7.2f, 7.2f).transform;
		crop.temp_parent = kamera_sa_efektom.transform;
		crop.finalalnaSlikaMat = materijal;
		crop.SlikaPrava = slika;
		crop.KameraSaEfektima = kamera_efekti;
		ekran_crop.SetActive (false);
		koren.SetActive (true);
	}

	// objekat na (x, y, z); sa skalom dobija i BoxCollider
	static GameObject Objekat (string ime, GameObject roditelj, float x = 0, float y = 0, float z = 0, float sirina = 0, float visina = 0)
	{
		var objekat = new GameObject (ime);
		objekat.transform.parent = roditelj.transform;
		objekat.transform.localPosition = new Vector3 (x, y, z);
		if (sirina > 0)
		{
			objekat.transform.localScale = new Vector3 (sirina, visina, 1);
			objekat.AddComponent<BoxCollider> ();
		}
		return objekat;
	}

	public bool Izvrsi (string komanda)
	{
		var reci = komanda.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (reci[0])
		{
			// Substring(7) removes the word "gallery" but keeps any spaces inside the path; a bare
			// "gallery" gives an empty path.
			case "gallery": Iz_Galerije (komanda.Trim ().Substring (7).Trim ()); break;
			// A tap is a drag with zero steps: the loop in Povuci does not run, so it is just a
			// press and a release at one point.
			case "tap": Povuci (Tacka (reci, 1), Tacka (reci, 1), 0); break;
			case "drag": Povuci (Tacka (reci, 1), Tacka (reci, 3), 10); break;
			// Format is "pinch x y pixels": the centre comes from words 1 and 2, and the spread
			// from word 3.
			case "pinch": Pinch (Tacka (reci, 1), Broj (reci[3])); break;
			// An unknown key name throws ArgumentException, which Main reports as an unknown
			// command.
			case "key": Taster (Enum.Parse<KeyCode> (reci[1])); break;
			case "shuffle": efekti.ShuffleEffect (); Okvir (); break;
			case "back-to-crop": pocetni.IzKamereZaSlikuUCrop (); Okvir (); break;
			// Seconds become frames, rounded up. The 0.001 keeps float error from adding a frame,
			// so "wait 1" gives 30 frames and "wait 0.5" gives 15; zero or a negative value runs
			// no frame.
			case "wait": for (int i = (int) Math.Ceiling (Broj (reci[1]) / okvir - 0.001); i > 0; i--) Okvir (); break;
			default: return false;
		}
		return true;
	}

	static float Broj (string rec) => float.Parse (rec, CultureInfo.InvariantCulture);
	static Vector2 Tacka (string[] reci, int i) => new Vector2 (Broj (reci[i]), Broj (reci[i + 1]));
	static Touch Prst (Vector2 polozaj, Vector2 pomeraj) => new Touch { position = polozaj, deltaPosition = pomeraj };

	/// <summary>
	/// Touches last exactly one frame. Afterwards, the press, release and key flags are cleared so
	/// each is seen in only one frame.
	/// </summary>
	void Okvir (params Touch[] prsti)
	{
		Input.touches = prsti;
		Engine.Frame (okvir);
		Input.touches = new Touch[0];
		Input.mouseDown = Input.mouseUp = false;
		Input.keysHeld.Clear ();
		Input.keysUp.Clear ();
	}

	void Iz_Galerije (string putanja)
	{
		PlayerPrefs.SetString ("putanja_do_slike_iz_galerije_uredjaja", putanja);
		galerija.SetActive (false);
		ekran_crop.SetActive (true);
		Okvir ();
	}

	/// <summary>
	/// Mouse and touch are set at the same point, with zero touch movement.
	/// </summary>
	public void Pritisni (Vector2 tacka)
	{
		Input.mousePosition = tacka;
		Input.mouseDown = true;
		Okvir (Prst (tacka, default));
	}

	/// <summary>
	/// The release frame is followed by an empty frame, so scripts also see a frame with no touch.
	/// </summary>
	public void Pusti (Vector2 tacka)
	{
		Input.mousePosition = tacka;
		Input.mouseUp = true;
		Okvir (Prst (tacka, default));
		Okvir ();
	}

	/// <summary>
	/// Each step moves by (_do - od) / koraka. For example, "drag 0 0 100 0" moves 10 pixels per
	/// frame, with deltaPosition (10, 0).
	/// </summary>
	void Povuci (Vector2 od, Vector2 _do, int koraka)
	{
		Pritisni (od);
		for (int i = 1; i <= koraka; i++)
		{
			Input.mousePosition = od + (_do - od) * ((float) i / koraka);
			Okvir (Prst (Input.mousePosition, (_do - od) * (1f / koraka)));
		}
		Pusti (_do);
	}

	// dva prsta 200 piksela jedan od drugog se razmicu (ili primicu) za piksela, u 10 okvira
	void Pinch (Vector2 sredina, float piksela)
	{
		// Each finger moves piksela / 20 per frame, and frame 0 has zero delta. With piksela =
		// 100, the fingers go from ±100 to ±150, so their distance ends at 300.
		var korak = new Vector2 (piksela / 20, 0);
		for (int i = 0; i <= 10; i++)
		{
			var pola = new Vector2 (100, 0) + korak * i;
			Okvir (Prst (sredina - pola, i == 0 ? default : -korak), Prst (sredina + pola, i == 0 ? default : korak));
		}
		// A final frame with no touches ends the gesture.
		Okvir ();
	}

	void Taster (KeyCode taster)
	{
		Input.keysHeld.Add (taster);
		Okvir ();
		Input.keysUp.Add (taster);
		Okvir ();
	}

	static string Da (GameObject objekat) => objekat.activeInHierarchy ? "on" : "off";

	/// <summary>
	/// Returns one status block. The effect reads "none" when the effects camera has no
	/// CameraFilterPack_Vision_Tunnel component.
	/// </summary>
	public string Stanje ()
	{
		var efekat = kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel> ();
		return $"  crop {Da (ekran_crop)}, grid {Da (grid)}, picture screen {Da (ekran_slika)}, gallery {Da (galerija)}, header {Da (naslov)}, " +
			$"NaslovCrop {Da (naslovi[0])} at {naslovi[0].transform.localPosition}, NaslovPhoto {Da (naslovi[1])} at {naslovi[1].transform.localPosition}\n" +
			$"  picture localPosition {slika.localPosition} localScale {slika.localScale}; effects camera rect {kamera_efekti.rect}\n" +
			"  effect " + (efekat == null ? "none" : $"CameraFilterPack_Vision_Tunnel Value {efekat.Value} Value2 {efekat.Value2} Intensity {efekat.Intensity}") +
			$"; labels \"{labela.text}\" \"{labela_tmpro.text}\"; IndeksEfekta {PlayerPrefs.GetInt ("IndeksEfekta")}; sounds played {zvuk.timesPlayed}\n";
	}
}

public static class Pocetak
{
	public static void Main (string[] args)
	{
		// Invariant culture keeps number parsing and the printed vectors the same on every system
		// locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The optional argument is "WIDTHxHEIGHT", with 720x1280 as the default.
		var velicina = (args.Length > 0 ? args[0] : "720x1280").Split ('x');
		var scena = new Scena (int.Parse (velicina[0]), int.Parse (velicina[1]));
		Console.Write (scena.Stanje ());
		string komanda;
		while ((komanda = Console.ReadLine ()) != null)
		{
			// Blank lines are skipped, so Izvrsi never sees an empty command.
			if (komanda.Trim () == "") continue;
			Console.WriteLine ("> " + komanda);
			bool poznata;
			try { poznata = scena.Izvrsi (komanda); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { poznata = false; }
			Console.Write (poznata ? scena.Stanje () : "  unknown command\n");
		}
	}
}
