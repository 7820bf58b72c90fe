/*
 * Pickup that grants the extra-heart bonus when the ship or a rocket touches it, then hides
 * itself.
 */
using UnityEngine;

public class BonusLife : MonoBehaviour
{
    void Update()
    {
        Destroy(gameObject, 3f);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "T_Spaceship" || collision.tag == "T_Rocket")
        {
            _MGR_Bonus.Instance.BonusLife();
            gameObject.SetActive(false);
        }
    }
}
