/*
 * Maps a language code to a language tag and saves the code's index under "lang" in settings.
 */
namespace Share
{
    public static class LocalHelper
    {
        public static string Local(string value)
        {
            string result = string.Empty;
            int index = 0;
            // For example, "2" returns "ko" and stores "2". Any other value, including null,
            // returns "ru" and stores "0".
            switch (value)
            {
                case "1":
                    index = 1;
                    result = "en";
                    break;

                case "2":
                    index = 2;
                    result = "ko";
                    break;

                case "3":
                    index = 3;
                    result = "jp";
                    break;

                default:
                    index = 0;
                    result = "ru";
                    break;
            }
            //save local
            CheckInEveryDay.SettingsHelper.Settings["lang"] = index.ToString();
            return result;
        }
    }
}
