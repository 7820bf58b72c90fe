/*
 * Gives an asteroid a random push and spin at Start and resets numberOfShields to 4, overriding
 * any Inspector value. Touching the unprotected ship spawns a two-second effect, costs a life,
 * scores 4 through _MGR_Game and deactivates the asteroid. Rocket hits only destroy the rocket.
 */
using UnityEngine;

public class AsteroidShield : MonoBehaviour
{
    public int numberOfShields;
    public GameObject impactEffect;
    public GameObject bonus;

    private void Start() 
    {
        numberOfShields = 4;
        gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * Random.Range(60f, 100f));
        gameObject.GetComponent<Rigidbody2D>().angularVelocity = Random.Range(25.0f, 90.0f);
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        if(c.gameObject.tag.Equals("T_Spaceship") && !_MGR_Game.Instance.isInvicible && !_MGR_Game.Instance.isShield)
        {
            // Destruction animation
            GameObject cloned = Instantiate(impactEffect, transform.position, transform.rotation);
            Destroy(cloned, 2.0f);

            _MGR_Game.Instance.DecrementLives();
            _MGR_Game.Instance.DecrementAsteroids();
            _MGR_Game.Instance.IncrementScore(4);
            _MGR_Game.Instance.DropBonus(gameObject, bonus);
            
            // Return to pool
            gameObject.SetActive(false);
        }
    }

	private void OnTriggerEnter2D(Collider2D c)
	{
        if(c.gameObject.tag.Equals("T_Rocket"))
        {
            Destroy(c.gameObject);
		}
	}

}
