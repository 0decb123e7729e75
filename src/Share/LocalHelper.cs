namespace Share
{
    public static class LocalHelper
    {
        public static string Local(string value)
        {
            string result = string.Empty;
            int svalue = 0;
            switch (value)
            {
                case "1":
                    svalue = 1;
                    result = "en";
                    break;

                case "2":
                    svalue = 2;
                    result = "ko";
                    break;

                case "3":
                    svalue = 3;
                    result = "jp";
                    break;

                default:
                    svalue = 0;
                    result = "ru";
                    break;
            }
            //save local
            CheckInEveryDay.SettingsHelper.Settings["lang"] = svalue.ToString();
            return result;
        }
    }
}
