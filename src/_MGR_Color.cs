/*
 * Singleton that, in Start, sets every listed UI Image and TextMeshPro text to the level colour
 * taken from PlayerSetup.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class _MGR_Color : MonoBehaviour
{
    public List<GameObject> colorGameObjects;
    public List<TextMeshProUGUI> colorText;

    private Color _color;

    private static _MGR_Color p_instance = null;

    public static _MGR_Color Instance { get { return p_instance; } }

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
    }

    void Start()
    {
        _color = PlayerSetup.Instance.levelColor;

        for(int i = 0; i < colorGameObjects.Count; i++)
        {
            // Each listed object needs an Image component, or setting the colour throws.
            Image img = colorGameObjects[i].GetComponent<Image>();
            img.color = _color;
        }

        for(int i = 0; i < colorText.Count; i++)
        {
            colorText[i].color = _color;
        }
    }
}
