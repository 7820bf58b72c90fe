/*
 * Plays the "hit" trigger on the assigned Animator; _MGR_Game calls it on each hit.
 */
using UnityEngine;

public class CameraHit : MonoBehaviour
{
    public Animator camHit;

    public void CamHit()
    {
        camHit.SetTrigger("hit");
    }
}
