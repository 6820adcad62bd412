/*
 * Scrolls the material's main texture vertically. The offset wraps Time.time × scrollSpeed into
 * 0–1, so speed 0.25 at 6 s gives 0.5.
 */
using UnityEngine;

public class ScollBgWater : MonoBehaviour {
	public float scrollSpeed;
	public Material material;
	// Update is called once per frame
	void Update () {
		float offset = Mathf.Repeat(Time.time * scrollSpeed, 1);
		Vector2 offsetVector = new Vector2(1,offset);
		material.SetTextureOffset ("_MainTex", offsetVector);
	}
}
