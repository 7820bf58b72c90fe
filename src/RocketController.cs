using UnityEngine;

public class RocketController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Each rocket removes itself after one second and gets a single push of 800 along its up
        // direction.
        Destroy(gameObject, 1f);
        GetComponent<Rigidbody2D>().AddForce(transform.up * 800f);
    }

}
