/*
 * Drifts a menu asteroid across the screen and wraps it to the opposite edge when it nears a
 * border. Start gives it a one-time push along its own up axis and a spin, and each frame
 * Euclidean compares its position with the camera extents that _MGR_Menu computes.
 */
using UnityEngine;

public class AsteroidMenu : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody2D>().AddForce(transform.up * Random.Range(50f, 70f));
        GetComponent<Rigidbody2D>().angularVelocity = Random.Range(30f, 40f);
    }

    // Update is called once per frame
    void Update()
    {
        Euclidean();
    }

    private void Euclidean()
    {
        if (transform.position.x > _MGR_Menu.Instance.cameraDimensions.x - 1f)
        {
            // The 1-unit margin applies on both sides, so a wrapped asteroid lands inside the
            // trigger band and is not caught again at once. Because of the else-if chain, at most
            // one axis wraps per frame.
            transform.position = new Vector3(-_MGR_Menu.Instance.cameraDimensions.x + 1f, transform.position.y, 0f);
        }
        else if (transform.position.x < -_MGR_Menu.Instance.cameraDimensions.x + 1f)
        {
            transform.position = new Vector3(_MGR_Menu.Instance.cameraDimensions.x - 1f, transform.position.y, 0f);

        }
        else if (transform.position.y > _MGR_Menu.Instance.cameraDimensions.y - 1f)
        {
            transform.position = new Vector3(transform.position.x, -_MGR_Menu.Instance.cameraDimensions.y + 1f, 0f);
        }
        else if (transform.position.y < -_MGR_Menu.Instance.cameraDimensions.y + 1f)
        {
            transform.position = new Vector3(transform.position.x, _MGR_Menu.Instance.cameraDimensions.y - 1f, 0f);
        }
    }
}
