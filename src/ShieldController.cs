/*
 * Trigger on one shield of a shielded asteroid. A rocket hit breaks this shield and lowers the
 * count on the parent AsteroidShield; when that count falls below 1, the whole asteroid counts as
 * destroyed. Ship contact while unprotected costs a life and destroys the whole asteroid at once.
 */
using UnityEngine;

public class ShieldController : MonoBehaviour
{
    /// <summary>
    /// Points for destroying the whole asteroid; each shield a rocket breaks also adds 2.
    /// </summary>
    private const int scoreValue = 4;

    public GameObject asteroidParent;
    public GameObject shieldBroken;
    public GameObject impactEffect;
    public GameObject bonus;

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag.Equals("T_Rocket"))
        {
            transform.parent.GetComponent<AsteroidShield>().numberOfShields--;
            // All shield children share the parent's count, so the last one hit scores the
            // asteroid, may drop a bonus and deactivates asteroidParent.
            if(transform.parent.GetComponent<AsteroidShield>().numberOfShields < 1)
            {
                _MGR_Game.Instance.DecrementAsteroids();
                _MGR_Game.Instance.IncrementScore(scoreValue);
                _MGR_Game.Instance.DropBonus(gameObject, bonus);
                asteroidParent.SetActive(false);
            }
            GameObject _impactEffect = Instantiate(impactEffect, transform.position, transform.rotation) as GameObject;
            Destroy(_impactEffect, 2f);
            // The rocket is used up on every shield hit, and this shield is replaced by the
            // shieldBroken object.
            Destroy(c.gameObject);
            _MGR_Game.Instance.IncrementScore(2);
            shieldBroken.SetActive(true);
            Destroy(gameObject);
        }
        // Ship contact does nothing while either the post-hit invincibility or the shield bonus is
        // active.
        if(c.gameObject.tag.Equals("T_Spaceship") && _MGR_Game.Instance.isInvicible == false && _MGR_Game.Instance.isShield == false)
        {
            GameObject _impactEffect = Instantiate(impactEffect, transform.position, transform.rotation) as GameObject;
            Destroy(_impactEffect, 2f);
            _MGR_Game.Instance.DecrementLives();
            _MGR_Game.Instance.DecrementAsteroids();
            _MGR_Game.Instance.IncrementScore(scoreValue);
            _MGR_Game.Instance.DropBonus(gameObject, bonus);
            asteroidParent.SetActive(false);
        }
    }
}
