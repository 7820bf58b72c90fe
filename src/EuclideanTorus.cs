using UnityEngine;

/// <summary>
/// Wraps the object to the opposite edge once it passes within 1 unit of the camera bounds.
/// </summary>
public class EuclideanTorus : MonoBehaviour
{
    // This makes it possible, from one end of the map to the other, to have a loop. I use it for all the objects of my game
    private void Update()
    {
        Euclidean();
    }

	private void Euclidean()
	{
		// Only one axis is handled per frame because of the else chain; a diagonal exit wraps over
		// two frames.
		if(transform.position.x > _MGR_Camera.Instance.cameraDimensions.x - 1)
		{
			transform.position = new Vector3(-_MGR_Camera.Instance.cameraDimensions.x + 1, transform.position.y, 0);
		}
		else if(transform.position.x < -_MGR_Camera.Instance.cameraDimensions.x + 1)
		{
			transform.position = new Vector3(_MGR_Camera.Instance.cameraDimensions.x - 1, transform.position.y, 0);
		}
		else if(transform.position.y > _MGR_Camera.Instance.cameraDimensions.y - 1)
		{
			transform.position = new Vector3(transform.position.x, -_MGR_Camera.Instance.cameraDimensions.y + 1, 0);
		}
		else if(transform.position.y < -_MGR_Camera.Instance.cameraDimensions.y + 1)
		{
			transform.position = new Vector3(transform.position.x, _MGR_Camera.Instance.cameraDimensions.y - 1, 0);
		}
    }
}
