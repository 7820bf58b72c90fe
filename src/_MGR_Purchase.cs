using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Shop menu controller: shows the player's currencies and level, switches between the spaceship,
/// trail and rocket colour panels, and drives the padlock purchase popup.
/// </summary>
public class _MGR_Purchase : MonoBehaviour 
{
    /// <summary>
    /// Single instance per scene; a second copy destroys its own GameObject in Awake.
    /// </summary>
    private static _MGR_Purchase p_instance = null;
    public static _MGR_Purchase Instance 
	{
        get{ return p_instance; }
    }

	public AudioClip soundSelected;

	// Personal Information
	[Header("[Information Joueur]")]
	public TextMeshProUGUI jetonText;
	public TextMeshProUGUI gemmeText;
	public TextMeshProUGUI levelText;
	public Image experienceBar;
	public TextMeshProUGUI pourcentage;

	// Spaceship Shop
	[Header("[Spaceship Shop]")]
	public Transform colorSpaceshipPanel;
	public Transform lockpadSpaceshipPanel;
	public GameObject spaceshipShop;

	// Trail Shop
	[Header("[Trail Shop]")]
	public Transform colorTrailPanel;
	public Transform lockpadTrailPanel;
	public GameObject trailShop;

	// Rocket Shop
	[Header("[Rocket Shop]")]
	public Transform colorRocketPanel;
	public Transform lockpadRocketPanel;
	public GameObject rocketShop;

	// Purchase Menu
	[Header("[Color Shop]")]
	public GameObject purchaseColorMenu;
	public Button colorBuy;
	public TextMeshProUGUI priceJeton;
	public TextMeshProUGUI priceGemme;
	public TextMeshProUGUI levelRequired;
	public Image Color;

	/// <summary>
	/// One shop entry per colour. The list index must match the child order of the colour panel and
	/// of the padlock panel, because buttons are wired by position.
	/// </summary>
	[Serializable]
	public class CustomColor
	{
		public GameObject _color;
		public int _priceJeton;
		public int _priceGemme;
		public int _levelRequired;
	}

	// Color List
	[Header("[Liste des Couleurs]")]
	public List<CustomColor> spaceshipColorList;
	public List<CustomColor> trailColorList;
	public List<CustomColor> rocketColorList;

	/// <summary>
	/// These start at 0, so selecting index 0 on a fresh open returns early without toggling any
	/// "selected" marker; the shop methods turn the saved colour's marker on directly to cover that
	/// case.
	/// </summary>
	private int currentSpaceshipColor;
	private int currentTrailColor;
	private int currentRocketColor;
	/// <summary>
	/// Padlock button that opened the purchase popup, hidden again once the purchase succeeds.
	/// </summary>
	private Button selectedPadLock;


    private void Awake()
    {
        if(p_instance == null)
        {
            p_instance = this;
        }
        else if(p_instance != this)
        {
            Destroy(this.gameObject);
        }
    }


   	/// <summary>
   	/// Player info is drawn first so the counters are filled before any panel shows; the spaceship
   	/// panel is the default tab.
   	/// </summary>
   	private void Start() 
	{
		PlayerInformations();

		SpaceshipShop();
	}


	// Spaceship Customization
	// ---------------------------------------------------
	public void SpaceshipShop()
	{
		// Spaceship active color at startup
		OnSpaceshipColorSelect(SaveManager.Instance.state.activeSpaceshipColor);

		// Modification of the color
    	_MGR_Customization.Instance.ChangeColor();

		// Color budget selection
		colorSpaceshipPanel.GetChild(SaveManager.Instance.state.activeSpaceshipColor).gameObject.transform.Find("selected").gameObject.SetActive(true);

		// Only one of the three panels is visible at a time.
		spaceshipShop.SetActive(true);
		trailShop.SetActive(false);
		rocketShop.SetActive(false);

		// Spaceship colors display
		int index2 = 0;
		// Listeners are added on every call, so opening this tab again stacks duplicate handlers;
		// the early return in OnSpaceshipColorSelect keeps the repeats from doing extra work.
		foreach (Transform child in colorSpaceshipPanel)
		{
			// Copy the counter so each lambda captures its own index; capturing index2 would give
			// every button the final count.
			int index = index2;

			// Reference to the current button in index2
			Button button = child.GetComponent<Button>();

			// Listening for events when pressed
			button.onClick.AddListener(() => OnSpaceshipColorSelect(index));
			
			index2++;
		}

		// Padlock display
		index2 = 0;
		// Owned colours hide their padlock; locked ones open the purchase popup for that index.
		foreach (Transform child in lockpadSpaceshipPanel)
		{
			int index = index2;

			// Reference to the current button in index2
			Button button = child.GetComponent<Button>();

			// Stop the execution of padlock instead of unlocking
			if(SaveManager.Instance.IsColorOwned(index, "spaceship")) button.gameObject.SetActive(false);
			else button.onClick.AddListener(() => OnPadLockSelect(index, button, "spaceship"));
			
			index2++;
		}
	}

	// Trail Customization
	// ---------------------------------------------------
	public void TrailShop()
	{
    	// Trail active color at startup
		OnTrailColorSelect(SaveManager.Instance.state.activeTrailColor);

		// Modification of the color
    	_MGR_Customization.Instance.ChangeColor();
		
		// Color budget selection
		colorTrailPanel.GetChild(SaveManager.Instance.state.activeTrailColor).gameObject.transform.Find("selected").gameObject.SetActive(true);

		// Only one of the three panels is visible at a time.
		spaceshipShop.SetActive(false);
		trailShop.SetActive(true);
		rocketShop.SetActive(false);

		// Trail colors display
		int index2 = 0;
		// Listeners are added on every call to TrailShop, so reopening the tab stacks handlers.
		foreach (Transform child in colorTrailPanel)
		{
			// Per-iteration copy so each lambda keeps its own index.
			int index = index2;

			// Reference to the current button in index2
			Button button = child.GetComponent<Button>();

			// Listening for events when pressed
			button.onClick.AddListener(() => OnTrailColorSelect(index));
			
			index2++;
		}

		// Padlock display
		index2 = 0;
		// Owned colours hide their padlock; locked ones open the purchase popup.
		foreach (Transform child in lockpadTrailPanel)
		{
			int index = index2;

			// Reference to the current button in index2
			Button button = child.GetComponent<Button>();

			// Stop the execution of padlock instead of unlocking
			if(SaveManager.Instance.IsColorOwned(index, "trail")) button.gameObject.SetActive(false);
			else button.onClick.AddListener(() => OnPadLockSelect(index, button, "trail"));
			
			index2++;
		}
	}
	
	// Rocket Customization
	// ---------------------------------------------------
	public void RocketShop()
	{
		// Rocket active color at startup
		OnRocketColorSelect(SaveManager.Instance.state.activeRocketColor);

		// Modification of the color
    	_MGR_Customization.Instance.ChangeColor();

		// Color budget selection
		colorRocketPanel.GetChild(SaveManager.Instance.state.activeRocketColor).gameObject.transform.Find("selected").gameObject.SetActive(true);

		// Only one of the three panels is visible at a time.
		spaceshipShop.SetActive(false);
		trailShop.SetActive(false);
		rocketShop.SetActive(true);

		// Rocket colors display
		int index2 = 0;
		// Listeners are added on every call to RocketShop, so reopening the tab stacks handlers.
		foreach (Transform child in colorRocketPanel)
		{
			// Per-iteration copy so each lambda keeps its own index.
			int index = index2;

			// Reference to the current button in index2
			Button button = child.GetComponent<Button>();

			// Listening for events when pressed
			button.onClick.AddListener(() => OnRocketColorSelect(index));
			
			index2++;
		}

		// Padlock display
		index2 = 0;
		// Owned colours hide their padlock; locked ones open the purchase popup.
		foreach (Transform child in lockpadRocketPanel)
		{
			int index = index2;

			// Reference to the current button in index2
			Button button = child.GetComponent<Button>();

			// Stop the execution of padlock instead of unlocking
			if(SaveManager.Instance.IsColorOwned(index, "rocket")) button.gameObject.SetActive(false);
			else button.onClick.AddListener(() => OnPadLockSelect(index, button, "rocket"));
			
			index2++;
		}
	}


	// Select color
	// ---------------------------------------------------
	private void OnSpaceshipColorSelect(int index)
	{
		// Condition non-redundant if the player clicks a second time on the color
		if(currentSpaceshipColor == index) return;

		// Color budget selection
		colorSpaceshipPanel.GetChild(index).gameObject.transform.Find("selected").gameObject.SetActive(true);
		// The new marker is switched on before the old one is switched off, so when both indices
		// match the marker stays visible.
		colorSpaceshipPanel.GetChild(currentSpaceshipColor).gameObject.transform.Find("selected").gameObject.SetActive(false);

		// Updating the index
		currentSpaceshipColor = index;
		// Choice is written to the save state and saved at once, so it persists even if the menu
		// closes without further action.
		SaveManager.Instance.state.activeSpaceshipColor = index;

		// Recording in the save the color you just selected
		SaveManager.Instance.Save();

		// Modification of the color
    	_MGR_Customization.Instance.ChangeColor();

		// Sound
		AudioSource.PlayClipAtPoint(soundSelected, Camera.main.transform.position);
	}

	private void OnTrailColorSelect(int index)
	{
		// Condition non-redundant if the player clicks a second time on the color
		if(currentTrailColor == index) return;

		// Color budget selection
		colorTrailPanel.GetChild(index).gameObject.transform.Find("selected").gameObject.SetActive(true);
		// The new marker is switched on before the old one is switched off.
		colorTrailPanel.GetChild(currentTrailColor).gameObject.transform.Find("selected").gameObject.SetActive(false);

		// Updating the index
		currentTrailColor = index;
		// Choice is written to the save state and saved at once.
		SaveManager.Instance.state.activeTrailColor = index;

		// Recording in the save the color you just selected
		SaveManager.Instance.Save();

		// Modification of the color
    	_MGR_Customization.Instance.ChangeColor();

		// Sound
		AudioSource.PlayClipAtPoint(soundSelected, Camera.main.transform.position);
	}

	private void OnRocketColorSelect(int index)
	{
		// Condition non-redundant if the player clicks a second time on the color
		if(currentRocketColor == index) return;

		// Color budget selection
		colorRocketPanel.GetChild(index).gameObject.transform.Find("selected").gameObject.SetActive(true);
		// The new marker is switched on before the old one is switched off.
		colorRocketPanel.GetChild(currentRocketColor).gameObject.transform.Find("selected").gameObject.SetActive(false);

		// Updating the index
		currentRocketColor = index;
		// Choice is written to the save state and saved at once.
		SaveManager.Instance.state.activeRocketColor = index;

		// Recording in the save the color you just selected
		SaveManager.Instance.Save();

		// Modification of the color
    	_MGR_Customization.Instance.ChangeColor();

		// Sound
		AudioSource.PlayClipAtPoint(soundSelected, Camera.main.transform.position);
	}


	// Padlock Purchase Menu
	// ---------------------------------------------------
	private void OnPadLockSelect(int index, Button button, string name)
	{
		// Save the padlock selected
		selectedPadLock = button;

		// Update the informations according to the selected
		UpdateColor(index, name);

		// Open the menu
		purchaseColorMenu.SetActive(true);

		// Each time you select a new one, the "colorBuy" keeps the old listener
		// So I cleared the previous one to put in a new one.
		// I put "index" so that "BuyColor()" always retains the color number
		colorBuy.onClick.RemoveAllListeners();
		// The name string picks the colour list; anything other than these three leaves the buy
		// button with no listener.
		if(name == "spaceship")	colorBuy.onClick.AddListener(() => BuySpaceshipColor(index));
		if(name == "trail")	colorBuy.onClick.AddListener(() => BuyTrailColor(index));
		if(name == "rocket")	colorBuy.onClick.AddListener(() => BuyRocketColor(index));
	}

	/// <summary>
	/// Spends currency through SaveManager.BuyColor; only on success are the counters refreshed,
	/// the padlock hidden, the popup closed and the new colour selected.
	/// </summary>
	private void BuySpaceshipColor(int index)
	{
		if(SaveManager.Instance.BuyColor(index, spaceshipColorList[index]._priceJeton, spaceshipColorList[index]._priceGemme, spaceshipColorList[index]._levelRequired, "spaceship"))
		{
			// Redraw the counters so the spent currency shows immediately.
			PlayerInformations();

			// We deactivate the padlock
			selectedPadLock.gameObject.SetActive(false);

			// We close the menu
			purchaseColorMenu.SetActive(false);

			// We select this new color
			OnSpaceshipColorSelect(index);

			// Debug
			Debug.Log("Vous avez acheter la couleur !");
		}
		else
		{
			// Debug
			Debug.Log("Pas assez d'argent !");
		}
	}

	/// <summary>
	/// Same flow as BuySpaceshipColor, using the trail list.
	/// </summary>
	private void BuyTrailColor(int index)
	{
		if(SaveManager.Instance.BuyColor(index, trailColorList[index]._priceJeton, trailColorList[index]._priceGemme, trailColorList[index]._levelRequired, "trail"))
		{
			PlayerInformations();

			// We deactivate the padlock
			selectedPadLock.gameObject.SetActive(false);

			// We close the menu
			purchaseColorMenu.SetActive(false);

			// We select this new color
			OnTrailColorSelect(index);

			// Debug
			Debug.Log("Vous avez acheter la couleur !");
		}
		else
		{
			// Debug
			Debug.Log("Pas assez d'argent !");
		}
	}

	/// <summary>
	/// Same flow as BuySpaceshipColor, using the rocket list.
	/// </summary>
	private void BuyRocketColor(int index)
	{
		if(SaveManager.Instance.BuyColor(index, rocketColorList[index]._priceJeton, rocketColorList[index]._priceGemme, rocketColorList[index]._levelRequired, "rocket"))
		{
			PlayerInformations();

			// We deactivate the padlock
			selectedPadLock.gameObject.SetActive(false);

			// We close the menu
			purchaseColorMenu.SetActive(false);

			// We select this new color
			OnRocketColorSelect(index);

			// Debug
			Debug.Log("Vous avez acheter la couleur !");
		}
		else
		{
			// Debug
			Debug.Log("Pas assez d'argent !");
		}

	}

	// Update color on padlock
	// ---------------------------------------------------
	private void UpdateColor(int index, string name)
	{
		// Fills the popup with the price, required level and swatch of the entry; the swatch
		// copies both colour and sprite from the entry's Image.
		if(name == "spaceship")
		{
			priceJeton.text = spaceshipColorList[index]._priceJeton.ToString();
			priceGemme.text = spaceshipColorList[index]._priceGemme.ToString();
			levelRequired.text = spaceshipColorList[index]._levelRequired.ToString();
			Color.color = spaceshipColorList[index]._color.GetComponent<Image>().color;
			Color.sprite = spaceshipColorList[index]._color.GetComponent<Image>().sprite;
		}

		if(name == "trail")
		{
			priceJeton.text = trailColorList[index]._priceJeton.ToString();
			priceGemme.text = trailColorList[index]._priceGemme.ToString();
			levelRequired.text = trailColorList[index]._levelRequired.ToString();
			Color.color = trailColorList[index]._color.GetComponent<Image>().color;
			Color.sprite = trailColorList[index]._color.GetComponent<Image>().sprite;
		}

		if(name == "rocket")
		{
			priceJeton.text = rocketColorList[index]._priceJeton.ToString();
			priceGemme.text = rocketColorList[index]._priceGemme.ToString();
			levelRequired.text = rocketColorList[index]._levelRequired.ToString();
			Color.color = rocketColorList[index]._color.GetComponent<Image>().color;
			Color.sprite = rocketColorList[index]._color.GetComponent<Image>().sprite;
		}
	}


	// Player Information
	// ---------------------------------------------------
	public void PlayerInformations()
	{		
		jetonText.text = SaveManager.Instance.state.m_Jeton.ToString();
		gemmeText.text = SaveManager.Instance.state.m_Gemme.ToString();
		levelText.text = SaveManager.Instance.state.m_Level.ToString();
		
		// Multiplying by 1f forces float division; integer division would make the bar empty until
		// the level is full. Example: 30 of 120 exp gives 0.25.
		float fillAmount = SaveManager.Instance.state.m_CurrentExp *1f/ SaveManager.Instance.state.m_LeftExp;
		experienceBar.fillAmount = fillAmount;
		// Same ratio as a whole percentage, truncated: 30 of 120 shows "25 %".
		pourcentage.text = ((int)(SaveManager.Instance.state.m_CurrentExp *1f / SaveManager.Instance.state.m_LeftExp *100)).ToString() + " %";
	}
}
