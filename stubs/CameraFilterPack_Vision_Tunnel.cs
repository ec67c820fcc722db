// Stand-in for the Camera Filter Pack asset's tunnel-vision effect: the component and the three values that
// kontrolaEfekata sets. The shader that it drives belongs to the renderer and is not rebuilt.
using UnityEngine;

public class CameraFilterPack_Vision_Tunnel : MonoBehaviour
{
	public float Value;
	public float Value2;
	public float Intensity;
}
