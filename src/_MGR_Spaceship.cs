/*
 * Drives the player's ship during a game. Start applies the saved colour, trail and rocket choices
 * from SaveManager and PlayerSetup, then caches the Rigidbody2D. FixedUpdate steers by touch, and
 * Update fires on the Shoot button, both only while _MGR_Pause reports no pause. Bonus methods arm
 * a one-shot portal rocket or spawn a timed shield that Update keeps on the ship.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class _MGR_Spaceship : MonoBehaviour
{

    #region Variables
    private static _MGR_Spaceship p_instance = null;
    public static _MGR_Spaceship Instance
    {
        get { return p_instance; }
    }

    private Rigidbody2D rb;
    public float rotationSpeed;
    public float thrustForce;
    protected Joystick joystick;
    public GameObject rocketGun;
    private GameObject rocket;
    public GameObject portalRocket;
    public bool isPortal = false;
    public GameObject shieldEffect;
    public GameObject sEffect;
    private float DeltaX, DeltaY;
    #endregion

    #region Functions
    private void Awake()
    {
        if (p_instance == null)
        {
            p_instance = this;
        }
        else if (p_instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        ChangeColor();
        ChangeTrail();
        ChangeRocket();
        rb = GetComponent<Rigidbody2D>();

    }


    // Update is called once per frame
    void Update()
    {
        // Once the timed Destroy runs, sEffect compares equal to null, which ends the follow.
        if (_MGR_Bonus.Instance.isShield == true && sEffect != null)
        {
            sEffect.transform.position = transform.position;
        }
        // A button-down lasts one rendered frame, so it is read here and not in FixedUpdate, which
        // may run no step or several in a frame.
        if (_MGR_Pause.Instance.GameIsPaused == false)
        {
            bool _b = CrossPlatformInputManager.GetButtonDown("Shoot");
    		if (_b == true)
    		{
    			Shoot();
    		}
        }
    }
    private void FixedUpdate()
    {
    	if (_MGR_Pause.Instance.GameIsPaused == false)
    	{
    		RocketMovement();
    	}
    }

    void RocketMovement()
    {
    	if (Input.touchCount>0)
    	{
	    	Vector2 pos = Input.GetTouch(0).position;
	    	Vector2 screenPosition = Camera.main.ScreenToWorldPoint(pos);
	    	DeltaX = screenPosition.x - transform.position.x;
	    	DeltaY = screenPosition.y - transform.position.y;
	    	// Atan2(x, y) measures the angle clockwise from straight up. A touch directly to the
	    	// right gives 90; negating it for Z turns the nose to +X, since positive Z rotation is
	    	// counter-clockwise.
	    	float rotationAngle = Mathf.Atan2 (DeltaX, DeltaY) * (180 / Mathf.PI);
	    	transform.rotation = Quaternion.Euler (new Vector3 (transform.rotation.x, transform.rotation.y, -rotationAngle));
	    	// Thrust comes from the finger's drag since the last frame, in pixels, so the ship is
	    	// pushed along the drag and not along its nose.
	    	Vector2 movement = new Vector2(Input.GetTouch(0).deltaPosition.x, Input.GetTouch(0).deltaPosition.y);
	    	rb.AddForce(movement * 0.5f);
    	}
    }
    
    /// <summary>
    /// ///////////////////////////// SHOOT ///////////////////////////
    /// </summary>
    
    public void Shoot()
    {
    	// The portal rocket fires once: the flag is cleared after it, so later shots use the
    	// normal rocket.
    	if (isPortal == false)
    	{
            Instantiate(rocket, new Vector3(rocketGun.transform.position.x, rocketGun.transform.position.y, 0), rocketGun.transform.rotation);
    	}
    	else
    	{
            Instantiate(portalRocket, new Vector3(rocketGun.transform.position.x, rocketGun.transform.position.y, 0), rocketGun.transform.rotation);
    		isPortal = false;
    	}
    }
    /// <summary>
    /// ///////////////////////////// BONUS ///////////////////////////
    /// </summary>
    
    public void ShieldCreator(float time)
    {
        // Stored in sEffect so Update can move it; Destroy removes it after time seconds.
        sEffect = Instantiate(shieldEffect, transform.position, transform.rotation);
        Destroy(sEffect, time);
    }

    public void PortalCreator()
    {
        isPortal = true;
    }
        
    void ChangeColor()
    {
        // Expects a child named color that holds the tinted sprite.
        GameObject beam = gameObject.transform.Find("color").gameObject;
        beam.GetComponent<SpriteRenderer>().color = PlayerSetup.Instance.colorSpaceship[SaveManager.Instance.state.activeSpaceshipColor];
    }

    void ChangeTrail()
    {
        // Each trail style needs two children: activeTrail 2, for example, needs TrailEffect2 and
        // TrailEffect22. Both are shown and get the same colour gradient.
        GameObject firstTrail = gameObject.transform.Find("TrailEffect" + SaveManager.Instance.state.activeTrail.ToString()).gameObject;
        firstTrail.SetActive(true);
        GameObject secondTrail = gameObject.transform.Find("TrailEffect" + SaveManager.Instance.state.activeTrail.ToString() + SaveManager.Instance.state.activeTrail.ToString()).gameObject;
        secondTrail.SetActive(true);
        var ps = firstTrail.GetComponent<ParticleSystem>();
        var ps1 = secondTrail.GetComponent<ParticleSystem>();
        // Particle module handles write through to their system, so setting color here changes the
        // live trails.
        var coF = ps.colorOverLifetime;
        var coS = ps1.colorOverLifetime;
        coF.color = PlayerSetup.Instance.colorTrail[SaveManager.Instance.state.activeTrailColor];
        coS.color = PlayerSetup.Instance.colorTrail[SaveManager.Instance.state.activeTrailColor];
    }

    void ChangeRocket()
    {
        rocket = PlayerSetup.Instance.rockets[SaveManager.Instance.state.activeRocket].gameObject;
        // The tint is set on the referenced object before Shoot instantiates it, so every fired
        // rocket copies it.
        rocket.GetComponent<SpriteRenderer>().color = PlayerSetup.Instance.colorRocket[SaveManager.Instance.state.activeRocketColor];
    }
    #endregion
}
