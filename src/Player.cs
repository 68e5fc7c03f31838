/*
 * Drives the batter. While match state allows play it reads the first touch each frame, and it
 * also listens on the shared EventManager for match-state changes, simulated hits and ready-to-hit
 * flags. A touch that begins, or a simulated hit, swaps the idle model for the hitting model,
 * plays its animation, raises HitTouch and blocks further swings until a coroutine restores the
 * idle model 0.8 seconds later. Two flags gate a swing: playable gates touch input only, while
 * ready gates every swing. At start it applies the store materials chosen in DataController to
 * both versions of each body part.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    Bat bat;

    /// <summary>
    /// Model shown between swings, swapped with shooter by Shoot and GotoIdle.
    /// </summary>
    [SerializeField]
    GameObject idleMan;

    [SerializeField]
    GameObject shooter;

    /// <summary>
    /// Idle and hitting pieces come in pairs, and AddCustomSkins gives both pieces of a pair the
    /// same material, so a chosen skin matches whichever model is visible.
    /// </summary>
    [SerializeField]
    GameObject m_idle_helmet;
    [SerializeField]
    GameObject m_hitting_helmet;
    [SerializeField]
    GameObject m_idle_player;
    [SerializeField]
    GameObject m_hitting_player;
    [SerializeField]
    GameObject m_idle_protections;
    [SerializeField]
    GameObject m_hitting_protections;
    [SerializeField]
    GameObject m_idle_bat;
    [SerializeField]
    GameObject m_hitting_bat;

    /// <summary>
    /// Set only by match-state events. While false, Update skips touch handling, but simulated hits
    /// still reach Shoot.
    /// </summary>
    bool playable = false; 
    /// <summary>
    /// True when a swing may start. Shoot clears it, and GotoIdle or a ReadyToHit event sets it
    /// again.
    /// </summary>
    bool ready = true;

    void Start()
    {
        // Each registration here is paired with a removal in OnDestroy using the same handler.
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.MatchStateChange, MatchStateChangeEvent);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.SimulationBatHit, SimulateBatHit);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.ReadyToHit, SetReadyToHit);
        AddCustomSkins();
    }

    private void OnDestroy()
    {
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.MatchStateChange, MatchStateChangeEvent);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.SimulationBatHit, SimulateBatHit);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.ReadyToHit, SetReadyToHit);
    }

    /// <summary>
    /// Skips the playable check, so a simulated hit can swing outside touch-enabled states, though
    /// it still needs ready.
    /// </summary>
    private void SimulateBatHit(params object[] args)
    {
        Shoot();
    }
    private void SetReadyToHit(params object[] args)
    {
        // Expects a bool as the first argument; a missing or non-bool argument throws on this
        // cast.
        bool status = (bool)args[0];
        ready = status;
    }

    private void MatchStateChangeEvent(params object[] args)
    {
        // Expects a PLAYSTATE as the first argument; any state not listed below leaves playable
        // unchanged.
        PLAYSTATE state = (PLAYSTATE)args[0];
        switch (state)
        {
            case PLAYSTATE.READY:
                playable = true;
                break;
            case PLAYSTATE.CUTSCENEEND:
                playable = false;
                break;
            case PLAYSTATE.PLAY:
                playable = true;
                break;
            case PLAYSTATE.AFTERPLAY:
                playable = false;
                break;
            case PLAYSTATE.FEEDBACK:
                playable = false;
                break;
            case PLAYSTATE.END:
                playable = false;
                break;
            default:
                break;
        }
    }


    void Update()
    {
        if (playable)
        {
            HandleControl();
        }
    }

    void HandleControl()
    {
        // Only the first touch is examined, one phase per frame; the Moved and Canceled phases do
        // nothing.
        if (Input.touchCount > 0)
        {
            // Began is reported once per touch, so one tap gives at most one Shoot call.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                TouchStart();
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                TouchHold();
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                TouchEnd();
            }
        }
    }

    void TouchStart()
    {
        Shoot();
    }

    void TouchHold()
    {
        GeneratePower();
    }

    void TouchEnd()
    {

    }

    /// <summary>
    /// ready is cleared in the same call that starts GotoIdle, so a second tap within 0.8 seconds
    /// is ignored. A ReadyToHit true event during that window would allow another swing and a
    /// second GotoIdle coroutine.
    /// </summary>
    void Shoot()
    {
        if (ready)
        {
            idleMan.SetActive(false);
            shooter.SetActive(true);
            shooter.GetComponent<Animation>().Play();
            StartCoroutine(GotoIdle());
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.HitTouch);
            ready = false;
        }
    }

    /// <summary>
    /// Waits 0.8 seconds of scaled game time, then brings back the idle model, replays its
    /// animation and re-enables swings.
    /// </summary>
    IEnumerator GotoIdle()
    {
        yield return new WaitForSeconds(0.8f);
        idleMan.SetActive(true);
        idleMan.GetComponent<Animation>().Play();
        shooter.SetActive(false);
        ready = true;
    }

    void GeneratePower()
    {
        
    }

    void AddCustomSkins()
    {
        // A lookup that returns null leaves that category with the material already set on its
        // renderers.
        Material helmetMaterial = SingleTon<DataController>.Instance.GetSelectedMaterial(STORE_CATEGORY.HELMET);
        Material playertMaterial = SingleTon<DataController>.Instance.GetSelectedMaterial(STORE_CATEGORY.CLOTHES);
        Material batMaterial = SingleTon<DataController>.Instance.GetSelectedMaterial(STORE_CATEGORY.BAT);
        Material ProtectionsMaterial = SingleTon<DataController>.Instance.GetSelectedMaterial(STORE_CATEGORY.GUARDS);
        if (helmetMaterial != null)
        {
            m_idle_helmet.GetComponent<Renderer>().material = helmetMaterial;
            m_hitting_helmet.GetComponent<Renderer>().material = helmetMaterial;
        }
        if (playertMaterial != null)
        {
            m_idle_player.GetComponent<Renderer>().material = playertMaterial;
            m_hitting_player.GetComponent<Renderer>().material = playertMaterial;
        }
        if (batMaterial != null)
        {
            m_idle_bat.GetComponent<Renderer>().material = batMaterial;
            m_hitting_bat.GetComponent<Renderer>().material = batMaterial;
        }
        if (ProtectionsMaterial != null)
        {
            m_idle_protections.GetComponent<Renderer>().material = ProtectionsMaterial;
            m_hitting_protections.GetComponent<Renderer>().material = ProtectionsMaterial;
        }
    }

}
