/*
 * Gives an asteroid a random push and spin at Start. Touching the unprotected ship spawns a
 * two-second effect, costs a life, scores 2 and deactivates it. A rocket hit always destroys the
 * rocket. The asteroid breaks up only when its own tag is T_AsteroidSplit. It then spawns three
 * fragment prefabs around itself, calls SplitAsteroid, scores 2 and calls DropBonus before
 * deactivating, with no impact effect.
 */
using UnityEngine;

public class AsteroidSplit : MonoBehaviour
{
    private const int scoreValue = 2;
    public GameObject asteroidSplitA;
    public GameObject asteroidSplitB;
    public GameObject asteroidSplitC;
    public GameObject impactEffect;
    public GameObject bonus;

    private void Start() 
    {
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
            _MGR_Game.Instance.IncrementScore(scoreValue);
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

            // With any other tag the rocket is still consumed, but this asteroid stays active and
            // scores nothing.
            if(tag.Equals("T_AsteroidSplit")) 
            {
                // Offsets from the center are A at (-0.5, -0.5) turned 90°, B at (+0.5, 0)
                // unrotated and C at (+0.5, -0.5) turned 260°.
                Instantiate(asteroidSplitA, new Vector3(transform.position.x - 0.5f, transform.position.y - 0.5f, 0), Quaternion.Euler(0, 0, 90));
                Instantiate(asteroidSplitB, new Vector3(transform.position.x + 0.5f, transform.position.y, 0), Quaternion.Euler(0, 0, 0));
                Instantiate(asteroidSplitC, new Vector3(transform.position.x + 0.5f, transform.position.y - 0.5f, 0), Quaternion.Euler(0, 0, 260));
                    
                //Start the Split
                _MGR_Game.Instance.SplitAsteroid();
                _MGR_Game.Instance.IncrementScore(scoreValue); 
                _MGR_Game.Instance.DropBonus(gameObject, bonus);
                
                // Return to pool
                gameObject.SetActive(false);
            }
		}
	}

}
