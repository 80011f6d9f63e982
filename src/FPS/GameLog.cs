/*
 * Static logging helpers that wrap a message in a rich-text color tag and hand it to
 * UIController.GameLogAdd. The second argument marks an entry as debug. Plain logs appear unless
 * an instance turns them off; debug logs need an instance with m_ShowDebugLog set.
 */
namespace FPS
{
    public class GameLog : Singleton<GameLog>
    {
        public bool m_ShowDebugLog = false;
        public bool m_ShowLog = true;

        const string COLOR_LOG = "#fff";
        const string COLOR_DEBUG_LOG = "#fff";
        const string COLOR_DEBUG_LOG_WARNING = "#aa0";
        const string COLOR_DEBUG_LOG_ERROR = "#a00";
        const string COLOR_DEBUG_LOG_HEUREKA = "#0a0";

        public static void Log<T>(T message)
        {
            if (Instance != null && !Instance.m_ShowLog)
            {
                return;
            }

            // A null message throws here, because ToString is called on it directly.
            string str = message.ToString();
            str = $"<color={COLOR_LOG}>{str}</color>";

            UIController.GameLogAdd(str, false);
        }

        public static void DebugLog<T>(T message, string color = COLOR_DEBUG_LOG)
        {
            // Unlike Log, nothing is logged with no instance, as the debug log is off by default.
            if (Instance == null || !Instance.m_ShowDebugLog)
            {
                return;
            }

            UIController.GameLogAdd($"<color={color}>{message}</color>", true);
        }

        public static void DebugLogWarning<T>(T message)
        {
            // Warning, error and success variants differ only in color and follow the same gating
            // as DebugLog.
            DebugLog(message, COLOR_DEBUG_LOG_WARNING);
        }

        public static void DebugLogError<T>(T message)
        {
            DebugLog(message, COLOR_DEBUG_LOG_ERROR);
        }

        public static void DebugLogHeureka<T>(T message)
        {
            DebugLog(message, COLOR_DEBUG_LOG_HEUREKA);
        }
    }
}
