/*
 * On enabling, fades the shared material from black to white over 5 seconds and shows the first
 * child. It activates both hands once the fade has finished.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class BossState3 : MonoBehaviour {
	public GameObject TayBoss1;
	public GameObject TayBoss2;
	public Material material;

	void OnEnable () {
		material.color = Color.black;
		material.DOColor (Color.white, 5f);
		transform.GetChild (0).gameObject.SetActive (true);
		StartCoroutine (EnableTayBoss());
	}

	IEnumerator EnableTayBoss()
	{
		yield return new WaitForSeconds (5f);
		TayBoss1.SetActive (true);
		TayBoss2.SetActive (true);
	}
}
