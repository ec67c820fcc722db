// One test a job of the two screens, through the scene and the frames of the start (720x1280: 100 pixels a unit;
// the picture's window is around 360 830, crop 560 190, back 160 190, next 610 340, previous 110 340).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The tests share static state (GameObject.all, PlayerPrefs, Podesavanja), which is why parallel
/// runs are disabled for the assembly.
/// </summary>
public class Testovi
{
	static string Slika (int sirina, int visina)
	{
		// Writes a PNG of the given size to a new temp file and returns its path. The pixel bytes
		// are all zero because the tests check only the size.
		var putanja = Path.GetTempFileName ();
		using (var fajl = File.Create (putanja))
			new ImageWriter ().WritePng (new byte[sirina * visina * 4], sirina, visina, ColorComponents.RedGreenBlueAlpha, fajl);
		return putanja;
	}

	/// <summary>
	/// The default 4x2 picture is twice as wide as it is tall, and the fit and bounds numbers below
	/// rely on that.
	/// </summary>
	static Scena Otvori (int sirina = 4, int visina = 2)
	{
		var scena = new Scena (720, 1280);
		scena.Izvrsi ("gallery " + Slika (sirina, visina));
		return scena;
	}

	static void Blizu (Vector3 vektor, float x, float y, float z)
	{
		// Compares to three decimal places, since positions and scales come out of float
		// arithmetic.
		Assert.Equal (x, vektor.x, 3);
		Assert.Equal (y, vektor.y, 3);
		Assert.Equal (z, vektor.z, 3);
	}

	static void Efekat (Scena scena, int n, float value, float value2, float intensity)
	{
		var efekat = scena.kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel> ();
		Assert.Equal ((value, value2, intensity), (efekat.Value, efekat.Value2, efekat.Intensity));
		// Effect n is 1-based in the label and in PlayerPrefs but 0-based in
		// Podesavanja.indeks_efekta. The row of buttons must be shifted so that button n, its
		// child n-1, sits at the slider's middle: a child at x 2 puts the row at -2.
		Assert.StartsWith (n + ". ", scena.labela.text);
		Assert.Equal (scena.labela.text, scena.labela_tmpro.text);
		Assert.Equal (n, PlayerPrefs.GetInt ("IndeksEfekta"));
		Assert.Equal (n - 1, Podesavanja.indeks_efekta);
		Assert.Equal (-scena.red_dugmadi.GetChild (n - 1).localPosition.x, scena.red_dugmadi.localPosition.x);
	}

	[Theory]
	[InlineData (720, 1280, 0f, 0.3675f, 1f, 0.5625f)]
	[InlineData (640, 960, 0.03125f, 0.305f, 0.9375f, 0.625f)]
	[InlineData (768, 1024, 0.08333f, 0.305f, 0.83333f, 0.625f)]
	public void Crop_postavlja_kameru_sa_efektima_za_odnos_ekrana (int sirina, int visina, float x, float y, float w, float h)
	{
		var scena = new Scena (sirina, visina);
		scena.Izvrsi ("gallery ");
		var rect = scena.kamera_efekti.rect;
		// Rounded to five places so that float noise in the computed rect does not fail the exact
		// comparison.
		Assert.Equal ((x, y, w, h), ((float) System.Math.Round (rect.x, 5), (float) System.Math.Round (rect.y, 5), (float) System.Math.Round (rect.width, 5), (float) System.Math.Round (rect.height, 5)));
	}

	[Fact]
	public void Crop_uklapa_sliku_u_kameru_i_skida_efekat ()
	{
		var scena = Otvori (4, 2);
		// The 4x2 picture is fitted so its short side fills the window, 7.2 units wide (720 px at
		// 100 px per unit). The side of 2 maps to 7.2, so the side of 4 maps to 14.4.
		Blizu (scena.slika.localScale, 14.4f, 7.2f, 1);
		Assert.Equal (4, scena.materijal.mainTexture.width);
		Assert.True (scena.grid.activeInHierarchy && scena.naslov.activeInHierarchy);
		Assert.True (scena.dugme_crop.GetChild (0).gameObject.activeSelf);
		Assert.False (scena.dugme_crop.GetChild (1).gameObject.activeSelf);
		scena.Izvrsi ("key C");
		Assert.NotNull (scena.kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel> ());
		scena.Izvrsi ("back-to-crop");
		Assert.Null (scena.kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel> ());

		scena.Izvrsi ("key Escape");
		var stara = scena.materijal.mainTexture;
		scena.Izvrsi ("gallery " + Slika (2, 4));
		// The earlier picture's texture must be destroyed, and the stub's implicit bool then
		// reports it as false.
		Assert.False (stara);
		Assert.True (scena.materijal.mainTexture);
		Blizu (scena.slika.localScale, 7.2f, 14.4f, 1);
		// The drag moves 2 units right and 7 up. x stays 0 because the 7.2 width just fills the
		// window, and y stops at (14.4 - 7.2) / 2 = 3.6.
		scena.Izvrsi ("drag 360 480 560 1180");
		Blizu (scena.slika.localPosition, 0, 3.6f, 1);
	}

	[Fact]
	public void Grid_se_sakriva_posle_trenutka_a_dodir_ga_vraca ()
	{
		var scena = Otvori ();
		scena.Izvrsi ("wait 1");
		// The tap at 1 s restarts the timer, so the grid is still shown at 2 s and gone by 3 s. A
		// pinch then shows it again.
		scena.Izvrsi ("tap 360 830");
		scena.Izvrsi ("wait 1");
		Assert.True (scena.grid.activeInHierarchy);
		scena.Izvrsi ("wait 1");
		Assert.False (scena.grid.activeInHierarchy);
		scena.Izvrsi ("pinch 360 830 10");
		Assert.True (scena.grid.activeInHierarchy);
	}

	[Fact]
	public void Naslovi_se_animiraju_samo_pri_povratku_iz_slike ()
	{
		var scena = Otvori ();
		Assert.True (scena.naslov.activeInHierarchy);
		// Opening from the gallery shows only the static title. The two animated titles appear
		// only on return from the picture screen.
		Assert.False (scena.naslovi[0].activeSelf || scena.naslovi[1].activeSelf);
		scena.Izvrsi ("key C");
		scena.Izvrsi ("back-to-crop");
		float crop_x = scena.naslovi[0].transform.localPosition.x;
		scena.Izvrsi ("wait 0.4");
		Assert.False (scena.naslov.activeInHierarchy);
		Assert.True (scena.naslovi[0].activeSelf && scena.naslovi[1].activeSelf);
		// At 0.4 s the first title has moved at least 0.1 from its start and is still at least 0.1
		// left of the middle, while the second is still to the right. By 0.85 s the animation has
		// ended.
		Assert.InRange (scena.naslovi[0].transform.localPosition.x, crop_x + 0.1f, -0.1f);
		Assert.True (scena.naslovi[1].transform.localPosition.x > 0.1f);
		scena.Izvrsi ("wait 0.45");
		Assert.True (scena.naslov.activeInHierarchy);
		Assert.False (scena.naslovi[0].activeSelf || scena.naslovi[1].activeSelf);
	}

	[Fact]
	public void Pomerena_slika_ostaje_u_granicama ()
	{
		var scena = Otvori ();
		// 100 px to the right is 1 unit. The 70 px upward is dropped because the 7.2 height leaves
		// no room to move.
		scena.Izvrsi ("drag 300 830 400 900");
		Blizu (scena.slika.localPosition, 1, 0, 1);
		// 700 px would add 7 more units, reaching 8, but the edge limit is (14.4 - 7.2) / 2 = 3.6.
		scena.Izvrsi ("drag 10 830 710 830");
		Blizu (scena.slika.localPosition, 3.6f, 0, 1);
	}

	[Fact]
	public void Pinch_zadrzava_vecu_skalu_a_manju_vraca_na_uklopljenu ()
	{
		var scena = Otvori ();
		scena.Izvrsi ("pinch 360 830 100");
		var skala = scena.slika.localScale;
		Assert.True (skala.x > 20);
		// After the zoom the horizontal limit is beyond 7, so x moves the full 7 units. y is held
		// at its lower edge, -(height - 7.2) / 2.
		scena.Izvrsi ("drag 10 1180 710 480");
		Blizu (scena.slika.localPosition, 7, -(skala.y - 7.2f) / 2, 1);
		// Shrinking below the fitted size snaps back to 14.4 by 7.2, and the position is clamped
		// again to 3.6.
		scena.Izvrsi ("pinch 360 830 -100");
		Blizu (scena.slika.localScale, 14.4f, 7.2f, 1);
		Blizu (scena.slika.localPosition, 3.6f, 0, 1);
	}

	[Fact]
	public void Crop_tasterom_C_i_dugmetom_vraca_sacuvani_efekat ()
	{
		var scena = Otvori ();
		scena.Izvrsi ("key C");
		Assert.Equal (Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_kameru_za_sliku, Podesavanja.trenutni_prelaz);
		Assert.True (scena.ekran_slika.activeInHierarchy);
		Assert.False (scena.ekran_crop.activeInHierarchy || scena.grid.activeInHierarchy);
		Efekat (scena, 1, 0f, 0f, 1f);
		scena.Izvrsi ("tap 610 340");
		scena.Izvrsi ("back-to-crop");

		// Press and release are split so the pressed look, child 1 of the crop button, can be
		// checked before the click takes effect.
		scena.Pritisni (new Vector2 (560, 190));
		Assert.True (scena.dugme_crop.GetChild (1).gameObject.activeSelf);
		Assert.False (scena.dugme_crop.GetChild (0).gameObject.activeSelf);
		scena.Pusti (new Vector2 (560, 190));
		Assert.Equal (1, scena.zvuk.timesPlayed);
		Assert.Equal (Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_kameru_za_sliku, Podesavanja.trenutni_prelaz);
		Assert.True (scena.ekran_slika.activeInHierarchy);
		Assert.False (scena.ekran_crop.activeInHierarchy || scena.grid.activeInHierarchy);
		// The effect chosen before, 2, is restored instead of being reset to 1.
		Efekat (scena, 2, 0f, 1f, 0.41f);
	}

	[Theory]
	[InlineData ("tap 160 190", 1)]
	[InlineData ("key Escape", 0)]
	public void Back_vraca_u_galeriju (string komanda, int zvukova)
	{
		var scena = Otvori ();
		scena.Izvrsi ("key C");
		scena.Izvrsi ("back-to-crop");
		scena.Izvrsi (komanda);
		Assert.Equal (Podesavanja.Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_intent, Podesavanja.trenutni_prelaz);
		Assert.True (scena.galerija.activeInHierarchy);
		Assert.False (scena.ekran_crop.activeInHierarchy || scena.grid.activeInHierarchy);
		// Only the on-screen button plays the click sound, and Escape is silent.
		Assert.Equal (zvukova, scena.zvuk.timesPlayed);
	}

	[Fact]
	public void Sledeci_i_prethodni_efekat_kruze_od_14_do_1 ()
	{
		var scena = Otvori ();
		scena.Izvrsi ("key C");
		scena.Izvrsi ("tap 610 340");
		Efekat (scena, 2, 0f, 1f, 0.41f);
		scena.Izvrsi ("tap 110 340");
		// Previous from 2 gives 1, then wraps around to 14.
		scena.Izvrsi ("tap 110 340");
		Efekat (scena, 14, 0.23f, 0f, 0.53f);
		scena.Izvrsi ("key Space");
		Efekat (scena, 1, 0f, 0f, 1f);
		Object.DestroyImmediate (scena.kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel> ());
		Assert.Null (scena.kamera_sa_efektom.GetComponent<CameraFilterPack_Vision_Tunnel> ());
	}

	[Fact]
	public void Shuffle_bira_efekte_od_1_do_14 ()
	{
		var scena = Otvori ();
		scena.Izvrsi ("key C");
		var izabrani = new HashSet<int> ();
		// With 300 draws, missing any of the 14 values is highly unlikely, so the set is expected
		// to hold all of 1 to 14.
		for (int i = 0; i < 300; i++)
		{
			scena.Izvrsi ("shuffle");
			izabrani.Add (PlayerPrefs.GetInt ("IndeksEfekta"));
			Assert.StartsWith (PlayerPrefs.GetInt ("IndeksEfekta") + ". ", scena.labela.text);
		}
		Assert.Equal (Enumerable.Range (1, 14), izabrani.OrderBy (n => n));
	}

	[Fact]
	public void Crop_se_otvara_i_bez_slike ()
	{
		var nije_slika = Path.GetTempFileName ();
		File.WriteAllText (nije_slika, "no picture");
		// An empty path, a missing file and a file that is not an image: the crop screen still
		// opens each time. The scale is 1 for the first two and a 7.2 square for the text file.
		foreach (var (putanja, skala) in new[] { ("", 1f), (nije_slika + ".nema", 1f), (nije_slika, 7.2f) })
		{
			var scena = new Scena (720, 1280);
			scena.Izvrsi ("gallery " + putanja);
			Assert.True (scena.ekran_crop.activeInHierarchy && scena.grid.activeInHierarchy);
			Blizu (scena.slika.localScale, skala, skala, 1);
		}
	}
}
