/*
 * Gives a fragment a random push of 50 to 100 and a spin of 30 to 90 at Start. These ranges are
 * wider than the whole asteroids use. Touching the unprotected ship costs a life, scores 2 and
 * deactivates the fragment. A rocket hit scores 2 and destroys it outright. Both paths spawn a
 * two-second effect and call DecrementAsteroids, and neither calls DropBonus.
 */
using UnityEngine;

public class AsteroidSplitChild : MonoBehaviour
{
    private const int scoreValue = 2;
    public GameObject impactEffect;

    void Start()
    {
        gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * Random.Range(50f, 100f));
        gameObject.GetComponent<Rigidbody2D>().angularVelocity = Random.Range(30.0f, 90.0f);
    }

    void Update() 
    {
        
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
            _MGR_Game.Instance.IncrementScore(scoreValue);
            
            // Return to pool
            gameObject.SetActive(false);
        }
    }


	private void OnTriggerEnter2D(Collider2D c)
	{
        if(c.gameObject.tag.Equals("T_Rocket"))
        {
            Destroy(c.gameObject);

            // Destruction animation
            GameObject cloned = Instantiate(impactEffect, transform.position, transform.rotation);
            Destroy(cloned, 2.0f);

            _MGR_Game.Instance.DecrementAsteroids();
            _MGR_Game.Instance.IncrementScore(scoreValue);
            
            // Destroy the object
            Destroy(gameObject);
		}
	}

}
