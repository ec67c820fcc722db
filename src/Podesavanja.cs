/*
 * Static state shared across screens: the current screen transition, the supported aspect ratio
 * nearest the screen, and the effect count, selected index and display names.
 */
using UnityEngine;

public static class Podesavanja
{
	public enum Prelazi_Iz_Ekrana_U_Ekran {
		iz_kamere_za_sliku_u_crop,
		iz_cropa_u_kameru_za_sliku,
		iz_cropa_u_intent
	}
	// aplikacija krece iz galerije: prvo otvaranje cropa je bez animacije naslova
	public static Prelazi_Iz_Ekrana_U_Ekran trenutni_prelaz = Prelazi_Iz_Ekrana_U_Ekran.iz_cropa_u_intent;

	public enum AspecRatio { _10_16, _8_15, _9_15, _10_15, _3_4 }
	/// <summary>
	/// Entries follow the order of `AspecRatio` members, so an array index casts directly to the
	/// enum.
	/// </summary>
	static float[] odnosi = new float[] { 10 / 16f, 8 / 15f, 9 / 15f, 10 / 15f, 3 / 4f };

	// odnos sa liste (sirina prema visini) najblizi ekranu
	public static AspecRatio myAspectRatio {
		get {
			float odnos_ekrana = (float) Screen.width / Screen.height;
			int najblizi = 0;
			for (int i = 1; i < odnosi.Length; i++) {
				// A strict comparison keeps the earlier entry on a tie. At 720x1280 (0.5625), the
				// distances are 0.0625, 0.0292, 0.0375, 0.104 and 0.1875, so _8_15 wins.
				if (System.Math.Abs (odnosi[i] - odnos_ekrana) < System.Math.Abs (odnosi[najblizi] - odnos_ekrana)) najblizi = i;
			}
			return (AspecRatio) najblizi;
		}
	}

	public const int ukupan_broj_efekata = 14;
	public static int indeks_efekta;
	public static string[] imena_efekata_upper = new string[] {
		"1. TUNNEL", "2. FOCUS", "3. HALO", "4. GLOW", "5. SPOT", "6. SHADOW", "7. MIST",
		"8. DUSK", "9. HAZE", "10. FADE", "11. DIM", "12. ECLIPSE", "13. AURA", "14. NIGHT"
	};
}
