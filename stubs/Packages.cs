// Stand-ins for the outside packages that the scripts use: the ad service (UnityEngine.Monetization;
// not rebuilt: it plays nothing and reports each video as watched), the cross-platform input's
// virtual buttons, the joystick package's Joystick type, and the namespaces that are only imported.
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed, Skipped, Finished }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class ShowAdCallbacks
    {
        public ShowAdFinishCallback finishCallback;
    }

    public class PlacementContent { }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdCallbacks showAdCallbacks) => showAdCallbacks.finishCallback?.Invoke(ShowResult.Finished);
    }

    public static class Monetization
    {
        private static bool initialized;
        public static bool isSupported => true;
        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId) => initialized;
        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent();
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, int> pressed = new Dictionary<string, int>();

        /// <summary>For the host: the virtual button reads as pressed during the next frame.</summary>
        public static void SetButtonDown(string name) => pressed[name] = UnityEngine.Time.frameCount + 1;
        public static bool GetButtonDown(string name) => pressed.TryGetValue(name, out int frame) && frame == UnityEngine.Time.frameCount;
        internal static void Clear() => pressed.Clear();
    }
}

public class Joystick : UnityEngine.MonoBehaviour { }

namespace UnityEngine.Video { public class VideoPlayer : Behaviour { } }
namespace UnityEngine.Advertisements { public static class Advertisement { } }
namespace UnityEngine.EventSystems { public class EventSystem : UnityEngine.MonoBehaviour { } }
