/*
 * Runs the scene camera through the match phases it receives as MatchStateChange events, using
 * Animator triggers and states for the intro, cutscene and idle moves. IntroEnd and CutsceneEnd
 * send phase ends back through the same event. Each FixedUpdate reads two flags: afterplaymode
 * tracks a target through timed follow states, and readyMode eases the camera back to the stored
 * play pose. Handlers are registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {

	Animator cameraAnimator;
	/// <summary>
	/// Used as a per-step Lerp fraction: with a 0.02 s step, 15 gives 0.3, so each step closes 30%
	/// of the remaining gap.
	/// </summary>
	[SerializeField] float cameraRestoreSpeed = 15f;
	[SerializeField] Camera mainCamera;
	/// <summary>
	/// Height is measured above this object's own y, not the world origin.
	/// </summary>
	[SerializeField] float maxCameraHeight =250f;
	[SerializeField] float maxCameraReachFromPitch =150f;
	/// <summary>
	/// The handlers never leave afterplaymode and readyMode both true.
	/// </summary>
	bool afterplaymode;
	bool readyMode;
	GameObject lookatTarget;
	Vector3 movementPosition;
	float camFollowSpeed;

	Vector3 playCameraPositon;
	Quaternion playCameraRotation;

	float shake;
	float decreaseFactor = 1;
	float shakeAmount=2f;
	CAMERA_FOLLOW_STATE followCamState;
	// Use this for initialization
	void Start () {
		SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.MatchStateChange, MatchStateChange);
		SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameStart, GameStartEvent);
		playCameraPositon = new Vector3(0, 0, 0);
		// This rotation, captured at start, is the one restored in ready and play modes.
		playCameraRotation = mainCamera.transform.rotation ;
		cameraAnimator = GetComponent<Animator>();

		// Fired after registration, so this object's own handler gets it and starts the intro
		// trigger.
		SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.INTROSTART);
	}

	void OnDestroy()
	{
		SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.MatchStateChange, MatchStateChange);
		SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameStart, GameStartEvent);
	}

	void FixedUpdate()
	{
		if (afterplaymode)
		{
			ManageFollowState();
		}
		else if(readyMode)
		{
			mainCamera.transform.localPosition = Vector3.Lerp(mainCamera.transform.localPosition, playCameraPositon, cameraRestoreSpeed * Time.deltaTime);
			mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, playCameraRotation, cameraRestoreSpeed * Time.deltaTime);
		}
	}

	void MatchStateChange(params object[] args)
	{
		// args[0] must be a PLAYSTATE, and AFTERPLAY also needs the target GameObject in args[1].
		switch ((PLAYSTATE)args[0])
		{
			case PLAYSTATE.INTROSTART:
				cameraAnimator.SetTrigger("StartIntro");
				break;

			case PLAYSTATE.CUTSCENESTART:
				StartCutscene();
				break;

			case PLAYSTATE.READY:
				cameraAnimator.SetTrigger("MoveToIdle");
				afterplaymode = false;
				readyMode = true;
				break;

			case PLAYSTATE.PLAY:
				MoveCameraToPlayLocation();
				break;

			case PLAYSTATE.AFTERPLAY:
				StartAfterplayState((GameObject)args[1]);
				break;
		}
	}

	void IntroEnd()
	{
		SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.INTROEND); 
	}
	
	void CutsceneEnd()
	{
		SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.CUTSCENEEND);
	}

	void EndOutro()
	{
		SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.INTROEND);
	}

	void StartCutscene()
	{
		cameraAnimator.Play("SetReadyCamera");
	}

	void StartOutro(params object[] args)
	{
	}

	void StartAfterplayState(GameObject target)
	{

		lookatTarget = target;
		afterplaymode = true;
		readyMode = false;
		followCamState = CAMERA_FOLLOW_STATE.SHAKE;
		shake = 0.2f;
		// All three timers start together, so each delay counts from this call: shake for 0.2 s,
		// zoom out until 2 s, zoom in until 4 s, then follow. Timers left from an earlier play are
		// stopped first.
		StopAllCoroutines();
		StartCoroutine(FollowStateChange(CAMERA_FOLLOW_STATE.ZOOMOUT, 0.2f));
		StartCoroutine(FollowStateChange(CAMERA_FOLLOW_STATE.ZOOMIN, 2f));
		StartCoroutine(FollowStateChange(CAMERA_FOLLOW_STATE.FOLLOWFAST, 4f));
	}

	void MoveCameraToPlayLocation()
	{

		afterplaymode = false;
		readyMode = false;
		// Play snaps the camera in one step, while READY eases it back over several steps.
		mainCamera.transform.localPosition = Vector3.zero;
		mainCamera.transform.rotation = playCameraRotation;
	}

	void GameStartEvent(params object[] args)
	{
		cameraAnimator.Play("IntroCam");
	}

	void ManageFollowState()
	{
		switch (followCamState)
		{
			case CAMERA_FOLLOW_STATE.NONE:
				break;
			case CAMERA_FOLLOW_STATE.ZOOMOUT:
				FollowActionCam(Vector3.zero, -7);
				break;
			case CAMERA_FOLLOW_STATE.ZOOMIN:
				FollowActionCam(Vector3.zero, 8);
				break;
			case CAMERA_FOLLOW_STATE.FOLLOWFAST:
				FollowActionCam(Vector3.zero, 0);
				break;
			case CAMERA_FOLLOW_STATE.SHAKE:
				// With shake 0.2 and decreaseFactor 1, this runs about 10 steps of 0.02 s, each
				// aiming up to shakeAmount (2) units off the target.
				if (shake >0)
				{
					FollowActionCam(Random.insideUnitSphere * shakeAmount, 0);
					shake -= Time.deltaTime * decreaseFactor;
				}
				else
				{
					shake = 0f;
				}
				break;

		}
	}
	/// <summary>
	/// A wait is cancelled by StopAllCoroutines in StartAfterplayState, which keeps a stale state
	/// change from landing mid-sequence.
	/// </summary>
	IEnumerator FollowStateChange(CAMERA_FOLLOW_STATE newState, float time)
	{
		yield return new WaitForSeconds(time);
		followCamState = newState;
	}

	void FollowActionCam(Vector3 lookAtVariation, float zoomAmount)
	{
		mainCamera.transform.LookAt(lookatTarget.transform.position + lookAtVariation);
		// Target z is the current z plus zoomAmount, so the offset renews each step and the camera
		// keeps drifting. At speed 2, z moves 2 × 0.02 × 7 = 0.28 per step. x is clamped to
		// 0..150.
		movementPosition = new Vector3(Mathf.Clamp(lookatTarget.transform.position.x, 0, maxCameraReachFromPitch), Mathf.Clamp(lookatTarget.transform.position.y, transform.position.y, transform.position.y + maxCameraHeight), mainCamera.transform.position.z + zoomAmount);
		// The target needs a Rigidbody. Its speed, clamped to 0.5..2, sets how quickly the camera
		// catches up, so a still target is still followed.
		camFollowSpeed = Mathf.Clamp(lookatTarget.GetComponent<Rigidbody>().velocity.magnitude, 0.5f, 2);
		mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, movementPosition, camFollowSpeed * Time.deltaTime);
	}

	public enum CAMERA_FOLLOW_STATE
	{
		ZOOMOUT,
		ZOOMIN,
		FOLLOWFAST,
		SHAKE,
		NONE
	}
}
