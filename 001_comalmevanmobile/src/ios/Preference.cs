using System;

namespace com.almevan.mobile.ios
{
    /// <summary>
    /// The app's named preferences, kept in a keyed record store.
    /// </summary>
    public static class Preference
    {
        public const String STORE_NAME = "preferences";
        private const String NONE = "\u0000";

        private static String get(String key)
        {
            IPersistenceStore store = LandeVo.app.openPersistenceStore(STORE_NAME, data.ApplicationData.PERSISTENCE_STORE_READ, true);
            if (store == null)
                return NONE;
            String value = store.readStringRecord(key, NONE);
            store.close();
            return value;
        }

        public static bool hasPreference(String key)
        {
            return get(key) != NONE;
        }

        public static void setPreference(String key, String value)
        {
            IPersistenceStore store = LandeVo.app.openPersistenceStore(STORE_NAME, data.ApplicationData.PERSISTENCE_STORE_WRITE, true);
            store.writeStringRecord(key, value);
            store.close();
        }

        public static void setPreference(String key, int value)
        {
            setPreference(key, value.ToString());
        }

        /// <summary>
        /// The preference as a number, else the default.
        /// </summary>
        public static int getPreferenceAsInt(String key, int defaultValue)
        {
            int value;
            return int.TryParse(get(key), out value) ? value : defaultValue;
        }
    }

    /// <summary>
    /// Entered without a screen of its own when a push or an activation asks the app to act: it
    /// polls the server for messages.
    /// </summary>
    public class PromptForActionState : AbstractState
    {
        public override void enterState(Object stateInput)
        {
            base.enterState(stateInput);
            app.getData().messageHandler.poll();
        }
    }
}
