/*
 * Gives an asteroid a random push and spin at Start, then moves it straight at the object tagged
 * T_Spaceship whenever that object comes within detectingDistance. A rocket hit, or touching the
 * ship while neither _MGR_Game flag is set, spawns a two-second effect, reports to _MGR_Game and
 * deactivates the asteroid; only the ship contact costs a life.
 */
using UnityEngine;

public class AsteroidChase : MonoBehaviour
{
    private const int scoreValue = 10;
    public float speed;
    private Transform target;
    public float detectingDistance;
    public GameObject impactEffect;
    public GameObject bonus;

    private void Start() 
    {
        // The target is looked up once and cached, so an object tagged T_Spaceship must exist when
        // the asteroid starts.
        target = GameObject.FindGameObjectWithTag("T_Spaceship").GetComponent<Transform>();
        gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * Random.Range(60f, 100f));
        // The spin range is always positive, so every asteroid turns the same way.
        gameObject.GetComponent<Rigidbody2D>().angularVelocity = Random.Range(25.0f, 90.0f);
    }
	
    private void Update()
    {
        // Chase
        if(Vector2.Distance(transform.position, target.position) < detectingDistance)
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }

	/// <summary>
	/// Stay fires on each physics step of contact, so a touch that began while the ship was
	/// protected still counts once both flags clear.
	/// </summary>
	private void OnCollisionStay2D(Collision2D c)
	{
        // When it bumps into the spaceship
        if(c.gameObject.tag.Equals("T_Spaceship") && !_MGR_Game.Instance.isInvicible && !_MGR_Game.Instance.isShield)
        {
            // Destruction animation
            GameObject cloned = Instantiate(impactEffect, transform.position, transform.rotation);
            Destroy(cloned, 2.0f);

            // Game manager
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

            // Destruction animation
            GameObject cloned = Instantiate(impactEffect, transform.position, transform.rotation);
            Destroy(cloned, 2.0f);

            // Game manager
            _MGR_Game.Instance.DecrementAsteroids();
            _MGR_Game.Instance.IncrementScore(scoreValue);
            _MGR_Game.Instance.DropBonus(gameObject, bonus);

            // Return to pool
            gameObject.SetActive(false);
        }
	}

}
