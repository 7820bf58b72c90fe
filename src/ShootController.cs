using UnityEngine;
using UnityEngine.UI;

public class ShootController : MonoBehaviour
{


    Button shootButton;
    // Start is called before the first frame update
    void Start()
    {
        shootButton = GetComponent<Button>();

        // Button clicks also fire, alongside the "Shoot" virtual button read in Update.
        shootButton.onClick.AddListener(delegate
        {
            _MGR_Spaceship.Instance.Shoot();
        });
    }

}
