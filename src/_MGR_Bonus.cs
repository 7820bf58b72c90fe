/*
 * Singleton that applies pickup effects: a timed shield, a four-second rocket effect toggled
 * through the active rocket's EuclideanTorus component, portal creation with a short teleport
 * cooldown, and a heart that absorbs one hit. _MGR_Game reads heartBonus and clears it when a life
 * would be lost, and PortalController checks canTeleport before moving the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _MGR_Bonus : MonoBehaviour
{
    private static _MGR_Bonus p_instance = null;
    public static _MGR_Bonus Instance { get { return p_instance; } }

    private GameObject spaceship;
    private GameObject rocket;
    public bool isShield;
    public GameObject _heartBonus;
    public bool heartBonus;
    public bool canTeleport = true;
    private Coroutine rocketEffect;

    void Awake()
    {
        // The first instance becomes Instance; any later one destroys its GameObject.
        if(p_instance == null)
        {
            p_instance = this;
        } else if(p_instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // The rocket and spaceship are chosen by the indices stored in the save state; the rocket
        // effect starts switched off.
        rocket = PlayerSetup.Instance.rockets[SaveManager.Instance.state.activeRocket];
        rocket.GetComponent<EuclideanTorus>().enabled = false;
        spaceship = PlayerSetup.Instance.spaceship[SaveManager.Instance.state.activeSpaceship];
        _heartBonus.SetActive(false);
    }

    public void BonusShield()
    {
        // A pickup during an active shield is ignored rather than extended; _MGR_Game's flag lasts
        // 4.1 s and this one 4.08 s.
        if (!_MGR_Game.Instance.isShield)
        {
            StartCoroutine(_MGR_Game.Instance.Shield(4.1f));
            StartCoroutine(Shield(4.08f));
            _MGR_Spaceship.Instance.ShieldCreator(4.1f);
        }
    }

    IEnumerator Shield(float time)
    {
        isShield = true;
        yield return new WaitForSeconds(time);
        isShield = false;
    }

    public void BonusRocket()
    {
        // A new pickup restarts the four seconds, so the end of an earlier one does not cut it short.
        if (rocketEffect != null)
        {
            StopCoroutine(rocketEffect);
        }
        rocketEffect = StartCoroutine(Rocket());
    }

    IEnumerator Rocket()
    {
        rocket.GetComponent<EuclideanTorus>().enabled = true;
        yield return new WaitForSeconds(4f);
        rocket.GetComponent<EuclideanTorus>().enabled = false;
    }

    public void BonusPortal()
    {
        // Each teleport switches canTeleport off for 0.2 s through Portal, and this pickup turns
        // it back on.
        canTeleport = true;
        _MGR_Spaceship.Instance.PortalCreator();
    }

    public void Teleportation()
    {
        StartCoroutine(Portal());
    }

    IEnumerator Portal()
    {
        canTeleport = false;
        yield return new WaitForSeconds(0.2f);
        canTeleport = true;
    }

    public void BonusLife()
    {
        // The heart absorbs the next life loss in _MGR_Game.DecrementLives, which clears the flag
        // and hides the icon.
        heartBonus = true;
        _heartBonus.SetActive(true);
    }
}
