using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class VideoController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
