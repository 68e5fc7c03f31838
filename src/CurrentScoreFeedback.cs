/*
 * Component whose Start and Update bodies are empty, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CurrentScoreFeedback : MonoBehaviour {

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
