/*
 * Same rewarded-ad button flow, except a finished video always calls GameRewards on the _MGR_Game
 * singleton whatever the inGame field holds. Clicking is wired in Start, readiness gates
 * interactability in Update, and skipped or failed videos only log.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PlayAdGame : MonoBehaviour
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
        if (adButton)
            adButton.interactable = Monetization.IsReady(placementId);
    }

    void ShowAd()
    {
        ShowAdCallbacks showAdCallbacks = new ShowAdCallbacks();
        // The callback fires after the ad closes; HandleShowResult is the only place a result
        // turns into a reward.
        showAdCallbacks.finishCallback = HandleShowResult;
        ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
        ad.Show(showAdCallbacks);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            _MGR_Game.Instance.GameRewards();   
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
