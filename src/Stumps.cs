/*
 * Saves the starting position and rotation of each object in the list at Start. When the match
 * state changes to READY or CUTSCENESTART, it puts every object back in that pose with its motion
 * stopped. The handler is registered in Start and deregistered in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stumps : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> objects;
	private List<Vector3> startPositions;
	private List<Quaternion> startRotations;

	// Use this for initialization
	void Start()
	{
		startPositions = new List<Vector3>();
		startRotations = new List<Quaternion>();
		foreach (GameObject g in objects)
		{
			startPositions.Add(g.transform.position);
			startRotations.Add(g.transform.rotation);
		}

		SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.MatchStateChange, ResetStumps);
	}

	void OnDestroy()
	{
		SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.MatchStateChange, ResetStumps);

	}
	void ResetStumps(params object[] args)
	{

		// The first argument must be a PLAYSTATE, so any other payload or an empty array throws
		// here.
		PLAYSTATE state = (PLAYSTATE)args[0];
		if (state == PLAYSTATE.READY || state == PLAYSTATE.CUTSCENESTART)
		{
			// The index is shared across the three lists, so each object goes back to the pose
			// recorded for it in Start. Zeroing velocities keeps a knocked object from tumbling on
			// from its reset pose.
			for (int i = 0; i < startPositions.Count; i++)
			{
				objects[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				objects[i].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				objects[i].transform.position = startPositions[i];
				objects[i].transform.rotation = startRotations[i];

			}
		}
	}
}
