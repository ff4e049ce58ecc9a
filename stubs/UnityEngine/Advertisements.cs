// Stand-in for the engine's ad service (not rebuilt): it shows nothing. Once initialised a placement
// is ready; a Show in test mode reports Finished to the callback, and outside test mode Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool _initialized;
        private static bool _testMode;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode)
        {
            _initialized = true;
            _testMode = testMode;
        }

        public static bool IsReady(string placementId) { return _initialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(_testMode ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
