/*
 * Drives a button that shows a rewarded video ad: Start hooks the click and initializes the
 * Monetization SDK, Update enables the button only while the placement reports ready, and the
 * finish callback grants a reward only when the video played to the end. The inGame flag chooses
 * whether the reward goes to the game manager or the menu manager.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PlayAd : MonoBehaviour
{
    public bool inGame;
    bool testMode = false;

    private Button adButton;
    private string gameId = "YOUR_GAME_ID";
    public string placementId = "rewardedVideo";

    // Start is called before the first frame update
    void Start()
    {
        adButton = GetComponent<Button>();
        if (adButton)
            adButton.onClick.AddListener(ShowAd);

        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameId, testMode);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Polling every frame keeps the button disabled until content is loaded, so ShowAd is
        // normally reachable only when the placement is ready.
        if (adButton)
            adButton.interactable = Monetization.IsReady(placementId);
    }

    void ShowAd()
    {
        ShowAdCallbacks showAdCallbacks = new ShowAdCallbacks();
        showAdCallbacks.finishCallback = HandleShowResult;
        ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
        ad.Show(showAdCallbacks);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (inGame)
            {
                _MGR_Game.Instance.GameRewards();
            }
            else
            {
                _MGR_Menu.Instance.VideoRewards();
            }
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("The player skipped the video - DO NOT REWARD!");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
