/*
 * Portal trigger that removes itself when the ship enters it and, if the bonus manager allows
 * teleporting, moves the ship to the opposite screen edge on whichever axis it is near.
 */
using UnityEngine;

public class PortalController : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "T_Spaceship")
        {
            // The portal is consumed on any ship contact, even when teleporting is switched off at
            // that moment.
            Destroy(gameObject);
            if (_MGR_Bonus.Instance.canTeleport == true)
            {
                // Edges are tested in the order right, left, top, bottom, each within 3 units of
                // the camera's corner value; e.g. with cameraDimensions.x = 9, a ship at x = 6.5
                // moves to x = -9 and keeps its y.
                if(collision.transform.position.x > _MGR_Camera.Instance.cameraDimensions.x - 3f)
                {
                    collision.transform.position = new Vector3(-_MGR_Camera.Instance.cameraDimensions.x, collision.transform.position.y, 0);
                } else if (collision.transform.position.x < -_MGR_Camera.Instance.cameraDimensions.x + 3f)
                {
                    collision.transform.position = new Vector3(_MGR_Camera.Instance.cameraDimensions.x, collision.transform.position.y, 0);
                } else if (collision.transform.position.y > _MGR_Camera.Instance.cameraDimensions.y - 3f)
                {
                    collision.transform.position = new Vector3(collision.transform.position.x, -_MGR_Camera.Instance.cameraDimensions.y, 0);
                }
                else if (collision.transform.position.y < -_MGR_Camera.Instance.cameraDimensions.y + 3f)
                {
                    collision.transform.position = new Vector3(collision.transform.position.x, _MGR_Camera.Instance.cameraDimensions.y, 0);
                }
                // This clears canTeleport for 0.2 s, so the paired portal at the arrival edge is
                // removed without sending the ship back again.
                _MGR_Bonus.Instance.Teleportation();
            }
        }
    }
}
