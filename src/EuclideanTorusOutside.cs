/*
 * Brings an object into play once it crosses a margin 1 unit inside the spawnZone's edges. It is
 * placed just inside the opposite camera edge at a random point along that edge, and the script
 * then hands over to EuclideanTorus. Horizontal limits use only the zone's half-width around x =
 * 0. Vertical limits are centered on the zone's local y.
 */
using UnityEngine;

public class EuclideanTorusOutside : MonoBehaviour
{
    // This makes it possible, from one end of the map to the other, to have a loop. I use it for all the objects of my game
    private void Update()
    {
		// Right
		if(transform.position.x > _MGR_Game.Instance.spawnZone.transform.localScale.x / 2 - 1)
		{
			// With a zone x scale of 40 the limit is 40 / 2 - 1 = 19. Past it the object lands at
			// x = -cameraDimensions.x + 1, with a random y kept 1 unit inside the top and bottom
			// edges.
			transform.position = new Vector3(-_MGR_Camera.Instance.cameraDimensions.x + 1, Random.Range(-_MGR_Camera.Instance.cameraDimensions.y + 1, _MGR_Camera.Instance.cameraDimensions.y - 1), 0);
            ScriptDisabled();
		}

		// Left
		else if(transform.position.x < -(_MGR_Game.Instance.spawnZone.transform.localScale.x / 2) + 1)
		{
			transform.position = new Vector3(_MGR_Camera.Instance.cameraDimensions.x - 1, Random.Range(-_MGR_Camera.Instance.cameraDimensions.y + 1, _MGR_Camera.Instance.cameraDimensions.y - 1), 0);
            ScriptDisabled();
        }

		// Up
		else if(transform.position.y > _MGR_Game.Instance.spawnZone.transform.localPosition.y + _MGR_Game.Instance.spawnZone.transform.localScale.y / 2 - 1)
		{
			transform.position = new Vector3(Random.Range(-_MGR_Camera.Instance.cameraDimensions.x + 1, _MGR_Camera.Instance.cameraDimensions.x - 1), -_MGR_Camera.Instance.cameraDimensions.y + 1, 0);
            ScriptDisabled();
        }

		// Down
		else if(transform.position.y < _MGR_Game.Instance.spawnZone.transform.localPosition.y - (_MGR_Game.Instance.spawnZone.transform.localScale.y / 2) + 1)
		{
			transform.position = new Vector3(Random.Range(-_MGR_Camera.Instance.cameraDimensions.x + 1, _MGR_Camera.Instance.cameraDimensions.x - 1), _MGR_Camera.Instance.cameraDimensions.y - 1, 0);
            ScriptDisabled();
        }
    }

    private void ScriptDisabled()
    {
        this.gameObject.GetComponent<EuclideanTorusOutside>().enabled = false;
        this.gameObject.GetComponent<EuclideanTorus>().enabled = true;
    }
}
