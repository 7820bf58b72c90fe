using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Preview ship in the shop: pushes forward for the trail preview and fires rockets for the rocket
/// preview.
/// </summary>
public class MenuPlayer : MonoBehaviour
{
    public Camera shopCamera;
	private Vector3 cameraDimensions;
	private Rigidbody2D rb;

    public GameObject rocketGun;

    public Button spaceship;
    public Button trail;
    public Button rocket;

    /// <summary>
    /// security/security2 gate the one-time trail push; security3/security4 gate the rocket preview
    /// loop and stop it after the spaceship or trail tab is chosen.
    /// </summary>
    private bool security = true;
    private bool security2 = true;
    private bool security3 = true;
    private bool security4 = true;


	private void Start() 
	{
		// Get component
		rb = GetComponent<Rigidbody2D>();

		// Initial dimension according to the screen value, which allows you to know the values ​​of each corner according to the screen (x y)
		cameraDimensions = shopCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

    	// Change of skin depending on the color chosen
    	spaceship.onClick.AddListener(() => SpaceshipIsClicked());
    	trail.onClick.AddListener(() => TrailIsClicked());
    	rocket.onClick.AddListener(() => RocketIsClicked());
	}

    private void Update()
	{
		//*Euclidean
		EuclideanTorus();

        // Shoot preview
        if(_MGR_Customization.Instance.currentName == "rocket" && security3 && security4)
        {
            // security3 stays false until the coroutine finishes, so only one shot sequence runs
            // at a time.
            StartCoroutine(ShootPreview());
            security3 = false;
        }
	}

    private void FixedUpdate()
	{
        // Force is applied in FixedUpdate so it lines up with the physics step, and only once per
        // press of the trail button.
        if(_MGR_Customization.Instance.currentName == "trail" && security == true && security2 == true)
        {
            rb.AddForce(transform.up * 200f);
            security = false;
        }
    }

	// This is the map which re-allows the object to return to the other edge if it goes out of the map
	private void EuclideanTorus()
	{
		// If the object exceeds the first value in y (the ceiling), it goes to the multiplier x -1, it allows it to go down
		if(transform.position.y > cameraDimensions.y + 2f)
		{
			// Wrapping uses a 2 unit margin beyond the screen edge so the ship leaves view fully
			// before reappearing on the other side.
			transform.position = new Vector3(transform.position.x, -cameraDimensions.y - 2f, 0f);
		}
		// If the object exceeds the second value in y (the floor), it goes to the multiplier x 1, it allows it to go up
		else if(transform.position.y < -cameraDimensions.y - 2f)
		{
			transform.position = new Vector3(transform.position.x, cameraDimensions.y + 2f, 0f);
		}
	}

    // Shoot pos preview
    // ---------------------------------------------------
    IEnumerator ShootPreview()
    {
        yield return new WaitForSeconds(0.2f);

        // Fire rate
        Instantiate(_MGR_Customization.Instance.rockets[_MGR_Customization.Instance._index], new Vector3(rocketGun.transform.position.x, rocketGun.transform.position.y, 0), rocketGun.transform.rotation);
        // After the 0.2 s delay and 0.5 s pause, a shot is fired roughly every 0.7 s while the
        // rocket preview is on.
        yield return new WaitForSeconds(0.5f);
        security3 = true;        
    }


    // Buttons for changing colors on panels
    // ---------------------------------------------------
    public void SpaceshipIsClicked()
	{
        // Ignored while the customization arrows are held, so paging colours does not restart the
        // preview.
        if(!_MGR_Customization.Instance.buttonLeft && !_MGR_Customization.Instance.buttonRight)
        {
            security = true;
            security2 = false;
            // The running shot sequence stops with its flag, so a later rocket tab starts only one.
            StopAllCoroutines();
            security3 = true;
            security4 = false;           
        }
	}

	public void TrailIsClicked()
	{
        if(!_MGR_Customization.Instance.buttonLeft && !_MGR_Customization.Instance.buttonRight)
        {
            security2 = true;
            StopAllCoroutines();
            security3 = true;
            security4 = false;
        }
	}

	public void RocketIsClicked()
	{
        if(!_MGR_Customization.Instance.buttonLeft && !_MGR_Customization.Instance.buttonRight)
        {
            security = true;
            security2 = false;
            security4 = true;
        }
	}
    
}
