/*
 * Blends this object's mesh vertex colors toward new gradients over time, with odd-indexed
 * vertices taking the top color and even ones the bottom. Each public entry reads the current top
 * and bottom from vertices 1 and 0, or uses a fallback when the mesh has no vertex colors. It then
 * sets remainingTime, stops the previous blend and starts a SmoothChange coroutine, so only the
 * latest request runs. Start must run first, since it caches the mesh and its vertex array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GradientBase : MonoBehaviour {
	
	public float changeTime;
	private float remainingTime;
	public float colorThreshold;
	public float colorChangePower = .5f;
	public float summer_Threshold;
	public float summer_Power;

	public float gameOver_changeTime;

	Mesh mesh;
	Vector3[] vertices;
	IEnumerator smthColor;
	Coroutine lastRoutine;
	private Color[] colors;
	private Color fromColorTop;
	private Color fromColorBtm;

	public Color checkColorTop;
	public Color checkColorBtm;

	private Material energyRingMaterial;

	void Start () {
		mesh = GetComponent<MeshFilter> ().mesh;
		vertices = mesh.vertices;
	}

	/// <summary>
	/// Returns the squared RGB distance and ignores alpha: pure red against black gives 1, and
	/// white against black gives 3.
	/// </summary>
	public static float GetDiff(Color color, Color baseColor){
		float r = color.r - baseColor.r;
		float g = color.g - baseColor.g;
		float b = color.b - baseColor.b;
		return r*r + g*g + b*b;
	}

	public void ReColor(int trunkSkinIdx, Color mainColor, Color toColorTop, Color toColorBtm) {
		remainingTime = changeTime;

		if (lastRoutine != null){
			StopCoroutine(lastRoutine);
		}

		if (mesh.colors32.Length > 1) {
			fromColorTop = mesh.colors[1];
			fromColorBtm = mesh.colors[0];
		} else {
			fromColorTop = mainColor;
			fromColorBtm = mainColor;
		}

		float power, thres;
		// Trunk skins 2, 3 and 4 use the summer threshold and power; every other index uses the
		// defaults.
		switch (trunkSkinIdx) {
		case 2:
		case 3:
		case 4:
			power = summer_Power;
			thres = summer_Threshold;
			break;
		default:
			power = colorChangePower;
			thres = colorThreshold;
			break;
		}

		float diff = Mathf.Abs(GradientBase.GetDiff(fromColorTop, toColorTop));
		// Close colors, with a squared distance under thres, blend all the way. Farther ones go
		// only the fraction power of the way; for example, power 0.5 stops halfway, so a large
		// jump is spread over successive calls.
		if (diff < thres) {
			smthColor = SmoothChange(fromColorTop, fromColorBtm, toColorTop, toColorBtm);
			lastRoutine = StartCoroutine(smthColor);
		} else {
			smthColor = SmoothChange(fromColorTop, fromColorBtm,
				Color.Lerp(fromColorTop, toColorTop, power), Color.Lerp(fromColorBtm, toColorBtm, power));
			lastRoutine = StartCoroutine(smthColor);
		}
	}



	public void ReColor(Color mainColor) {
		if (mesh.colors32.Length > 1) {
			fromColorTop = mesh.colors32[1];
			fromColorBtm = mesh.colors32[0];
		} else {
			fromColorTop = GameManager.instance.gameMainColor;
			fromColorBtm = GameManager.instance.gameMainColor;
		}
		remainingTime = changeTime;

		if (lastRoutine != null)
		{
			StopCoroutine(lastRoutine);
		}



		float h,s,v;
		// The targets come from mainColor in HSV. The top is 0.3 darker in value, wrapping via
		// Repeat (v 0.2 gives 0.9), and the bottom shifts hue by 0.1 (h 0.95 gives 0.05).
		Color.RGBToHSV (mainColor, out h, out s, out v);
		Color toColorTop = Color.HSVToRGB (h, s, Mathf.Repeat (v - .3f, 1f));
		Color toColorBtm = Color.HSVToRGB (Mathf.Repeat (h + .1f, 1f), s, v);

		smthColor = SmoothChange(fromColorTop, fromColorBtm, toColorTop, toColorBtm);
		lastRoutine = StartCoroutine(smthColor);
	}

	IEnumerator SmoothChange(Color fromColorTop, Color fromColorBtm, Color toColorTop, Color toColorBtm){
		// The blend lasts the time its caller set: changeTime, or gameOver_changeTime at start and game over.
		float blendTime = remainingTime;
		// frac climbs from near 0 to at least 1, and Color.Lerp clamps, so the last frame lands
		// exactly on the targets. With blendTime 2 and 0.5-second frames it goes 0.25, 0.5, 0.75,
		// 1. A time of zero skips the loop and leaves the colors unchanged.
		while (remainingTime > 0) {
			remainingTime -= Time.deltaTime;
			float frac = (blendTime - remainingTime) / blendTime;

			Color sc32 = Color.Lerp (fromColorTop, toColorTop, frac);
			Color ec32 = Color.Lerp (fromColorBtm, toColorBtm, frac);

			// The array is sized from the vertices cached in Start, so it assumes the mesh's
			// vertex count has not changed since then.
			colors = new Color[vertices.Length];
			for(int i = 0; i < vertices.Length; i++){
				if(i % 2 != 0){
					colors[i] = sc32;
				}else{
					colors[i] = ec32;
				}
			}

			// Setting the ring's shared material changes every renderer that uses that material,
			// not just one.
			if (GameObject.Find ("EnergyRadius") != null) {
				energyRingMaterial = GameObject.Find ("EnergyRadius").GetComponent<SpriteRenderer> ().sharedMaterial;
				energyRingMaterial.SetColor ("_ColorTop", sc32);
				energyRingMaterial.SetColor ("_ColorBottom", ec32);
			}

			mesh.colors = colors;
			yield return null;
		}
	}

	/**
	 * Used for restart.
	 */
	public void GameStartColor(){
		if (mesh.colors32.Length > 1) {
			fromColorTop = mesh.colors32[1];
			fromColorBtm = mesh.colors32[0];
		} else {
			fromColorTop = Color.black;
			fromColorBtm = Color.black;
		}
		remainingTime = gameOver_changeTime;

		if (lastRoutine != null)
		{
			StopCoroutine(lastRoutine);
		}
		smthColor = SmoothChange(fromColorTop, fromColorBtm, ColorManager.g_gradients [282], ColorManager.g_gradients [283]);
		lastRoutine = StartCoroutine(smthColor);
	}
	/**
	 * Used for GameOver.
	 */
	public void GameOverColor(Color grndColor){
		if (mesh.colors32.Length > 1) {
			fromColorTop = mesh.colors32[1];
			fromColorBtm = mesh.colors32[0];
		} else {
			fromColorTop = Color.black;
			fromColorBtm = Color.black;
		}
		remainingTime = gameOver_changeTime;

		if (lastRoutine != null)
		{
			StopCoroutine(lastRoutine);
		}
		smthColor = SmoothChange(fromColorTop, fromColorBtm, grndColor);
		lastRoutine = StartCoroutine(smthColor);
	}
	IEnumerator SmoothChange(Color orgSC32, Color orgEC32, Color grndColor){
		while (remainingTime > 0) {
			remainingTime -= Time.deltaTime;
			float frac = (gameOver_changeTime - remainingTime) / gameOver_changeTime;

			// Vertices 1 and 3 head toward GameManager's main color, which is read each frame, and
			// vertices 0 and 2 head toward grndColor. Any further vertices keep the array's
			// default all-zero color.
			Color sc32_1 = Color.Lerp (orgSC32, GameManager.instance.gameMainColor, frac);
			Color sc32_2 = Color.Lerp (orgSC32, GameManager.instance.gameMainColor, frac);
			Color ec32_1 = Color.Lerp (orgEC32, grndColor, frac);

			colors = new Color[vertices.Length];
			for(int i = 0; i < vertices.Length; i++){
				switch (i) {
				case 0:
					colors [0] = ec32_1;
					break;
				case 1:
					colors [1] = sc32_1;
					break;
				case 2:
					colors [2] = ec32_1;
					break;
				case 3:
					colors [3] = sc32_2;
					break;
				default:
					break;
				}
			}
			mesh.colors = colors;
			yield return null;
		}
	}

	public void GameOverColor(Color toColorTop, Color toColorBottom){
		remainingTime = gameOver_changeTime;

		if (lastRoutine != null)
		{
			StopCoroutine(lastRoutine);
		}

		if (mesh.colors32.Length > 1) {
			fromColorTop = mesh.colors32[1];
			fromColorBtm = mesh.colors32[0];
		} else {
			fromColorTop = Color.black;
			fromColorBtm = Color.black;
		}
		smthColor = SmoothChange(fromColorTop, fromColorBtm, toColorTop, toColorBottom);
		lastRoutine = StartCoroutine(smthColor);

		checkColorBtm = toColorBottom;
		checkColorTop = toColorTop;
	}
}
