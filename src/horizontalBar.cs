/*
 * Caches the bar transform's start position for the hero's flip setup.
 */
using UnityEngine;

public class horizontalBar : MonoBehaviour
{
	public Transform horizontalBarTransf;
	[HideInInspector] public Vector3 horizontalBarDot;
	public bool isZ;
	void Start()
	{
		horizontalBarDot = horizontalBarTransf.position;
	}
}
