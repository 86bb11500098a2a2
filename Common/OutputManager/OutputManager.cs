using System.Collections.Generic;

namespace OutputManager
{
    public enum Level
    {
        Error
    }

    /// <summary>
    /// Collects the messages of checks (e.g. the ETICS prechecks) until the caller reads them back
    /// with GetMessages and empties the list with Clear.
    /// </summary>
    public static class OutputManager
    {
        private static readonly List<KeyValuePair<Level, string>> messages = new List<KeyValuePair<Level, string>>();

        public static void AddMessage(Level level, string message)
        {
            lock (messages)
                messages.Add(new KeyValuePair<Level, string>(level, message));
        }

        /// <summary>
        /// The texts added with this level, in the order they were added.
        /// </summary>
        public static List<string> GetMessages(Level level)
        {
            List<string> texts = new List<string>();
            lock (messages)
                foreach (KeyValuePair<Level, string> message in messages)
                    if (message.Key == level)
                        texts.Add(message.Value);
            return texts;
        }

        public static void Clear()
        {
            lock (messages)
                messages.Clear();
        }
    }
}
