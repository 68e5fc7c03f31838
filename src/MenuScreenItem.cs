/*
 * Holds the inspector-set menu screen ID and returns it on request.
 */
using UnityEngine;

public class MenuScreenItem : MonoBehaviour {

	[SerializeField]
	MENUSCREENS screenID;

	public MENUSCREENS GetScreenId()
	{
		return screenID;
	}
}
