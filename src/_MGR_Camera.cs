/*
 * Singleton that records the main camera's top-right world corner in cameraDimensions. It then
 * sizes and places four edge objects just outside the visible area.
 */
using UnityEngine;

public class _MGR_Camera : MonoBehaviour
{
    public GameObject Haut;
    public GameObject Bas;
    public GameObject Gauche;
    public GameObject Droite;

    public Vector3 cameraDimensions;

    private static _MGR_Camera p_instance = null;

    public static _MGR_Camera Instance { get { return p_instance; } }

    void Awake()
    {
        if(p_instance == null)
        {
            p_instance = this;
        }
        else if(p_instance != this)
        {
            Destroy(gameObject);
        }
        // This is set in Awake so other scripts can read it later; with the camera centred on the
        // origin, x and y are the half-width and half-height, e.g. 9 and 5 for an 18 by 10 view.
        cameraDimensions = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
    }

    void Start()
    {
        // Gauche goes at +x and Droite at -x; each is pushed outward by half its previous y scale,
        // then stretched to the full screen height.
        Gauche.transform.position = new Vector2(cameraDimensions.x + Gauche.transform.localScale.y / 2, 0f);
        Gauche.transform.localScale = new Vector3(1, cameraDimensions.y * 2, 1f);
        Gauche.transform.localRotation = Quaternion.identity;
        Droite.transform.position = new Vector2(-cameraDimensions.x - Droite.transform.localScale.y / 2, 0f);
        Droite.transform.localScale = new Vector3(1, cameraDimensions.y * 2, 1f);
        Droite.transform.localRotation = Quaternion.identity;
        Haut.transform.position = new Vector2(0f, cameraDimensions.y + Haut.transform.localScale.y / 2);
        Haut.transform.localScale = new Vector3(cameraDimensions.x * 2, 1, 1f);
        Bas.transform.position = new Vector3(0f, -cameraDimensions.y - Bas.transform.localScale.y / 2, 1f);
        Bas.transform.localScale = new Vector3(cameraDimensions.x * 2, 1, 1f);
    }
}
