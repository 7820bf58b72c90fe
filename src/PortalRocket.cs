/*
 * Rocket behaviour that checks on every frame whether the rocket is within 1 unit of a screen
 * edge. When it is, it spawns one portal just inside that edge and one just inside the opposite
 * edge, both on the rocket's current row or column, then deactivates the rocket. A deactivated
 * object gets no more Update calls, so each rocket makes at most one pair.
 */
using UnityEngine;

public class PortalRocket : MonoBehaviour
{
    /// <summary>
    /// Prefab for the top and bottom edges, placed 0.6 units inside the edge and rotated 60 degrees
    /// about x.
    /// </summary>
    public GameObject portal;
    /// <summary>
    /// Prefab for the left and right edges, placed 0.7 units inside the edge and rotated (0, 45,
    /// 90).
    /// </summary>
    public GameObject portal2;

    void Update()
    {
        Euclidean();
    }

    void Euclidean()
    {
        // The x checks come before the y checks, so a rocket near a corner makes a left/right
        // pair.
        if (transform.position.x > _MGR_Camera.Instance.cameraDimensions.x - 1f)
        {
            // Both portals keep the rocket's y, so a ship entering one comes out at the same
            // height on the other side.
            Instantiate(portal2, new Vector3(_MGR_Camera.Instance.cameraDimensions.x - 0.7f, transform.position.y, 0), Quaternion.Euler(0, 45, 90));
            Instantiate(portal2, new Vector3(-_MGR_Camera.Instance.cameraDimensions.x + 0.7f, transform.position.y, 0), Quaternion.Euler(0, 45, 90));
            gameObject.SetActive(false);
        }
        else if (transform.position.x < -_MGR_Camera.Instance.cameraDimensions.x + 1f)
        {
            Instantiate(portal2, new Vector3(-_MGR_Camera.Instance.cameraDimensions.x + 0.7f, transform.position.y, 0), Quaternion.Euler(0, 45, 90));
            Instantiate(portal2, new Vector3(_MGR_Camera.Instance.cameraDimensions.x - 0.7f, transform.position.y, 0), Quaternion.Euler(0, 45, 90));
            gameObject.SetActive(false);
        }
        else if (transform.position.y > _MGR_Camera.Instance.cameraDimensions.y - 1f)
        {
            Instantiate(portal, new Vector3(transform.position.x, _MGR_Camera.Instance.cameraDimensions.y - 0.6f, 0), Quaternion.Euler(60, 0, 0));
            Instantiate(portal, new Vector3(transform.position.x, -_MGR_Camera.Instance.cameraDimensions.y + 0.6f, 0), Quaternion.Euler(60, 0, 0));
            gameObject.SetActive(false);
        }
        else if (transform.position.y < -_MGR_Camera.Instance.cameraDimensions.y + 1f)
        {
            Instantiate(portal, new Vector3(transform.position.x, -_MGR_Camera.Instance.cameraDimensions.y + 0.6f, 0), Quaternion.Euler(60, 0, 0));
            Instantiate(portal, new Vector3(transform.position.x, _MGR_Camera.Instance.cameraDimensions.y - 0.6f, 0), Quaternion.Euler(60, 0, 0));
            gameObject.SetActive(false);
        }
    }
}
