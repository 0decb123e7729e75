/*
 * Posts exception summaries to an error endpoint and loads the signed-in user's profile by OAuth
 * token. PutException takes an exception's first text line and its first trimmed stack line, wraps
 * them as JSON and posts them. GetUser fetches the user URL and, when the JSON meta code is 200,
 * builds a User, stores it in UserHelper.user and saves its id in settings. Every other result,
 * including any thrown exception, returns NotFound.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Json;
using System.Linq;
using Shared;

namespace Core
{
    public static class NetworkHelper
    {

        public static async void PutException(Exception e)
        {

            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(Values.ERROR_URL);
            client.DefaultRequestHeaders.Add("X-Parse-Application-Id", "YOUR_PARSE_APPLICATION_ID");
            client.DefaultRequestHeaders.Add("X-Parse-REST-API-Key", "YOUR_PARSE_REST_API_KEY");

            // Splitting on newlines with empty entries removed puts the type and message on the
            // first line and the stack frames after it.
            string[] arrayError = e.ToString().Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            string total = arrayError.First();
            string[] finish = arrayError.Skip(1).Select(s => s.Trim()).Take(2).ToArray();
            // An exception whose text is a single line leaves finish empty, and First then throws.
            string firstFrame = finish.First();
            JsonObject body = new JsonObject { { "Total", total }, { "Finish", firstFrame } };
            StringContent content = new StringContent(body.ToString());
            // The empty relative URI makes the post go to BaseAddress itself.
            await client.PostAsync(string.Empty, content);
        }

        public static async Task<HttpStatusCode> GetUser(string token)
        {
            try
            {
                //Create client
                HttpClient client = new HttpClient();
                //create request
                string url = string.Format(Values.USER_URL + "?oauth_token={0}&v=20131123", token);
                //Give request to client and get response
                var json = await client.GetStringAsync(url);
                var response = JsonValue.Parse(json);
                //Get request and input to model
                JsonValue code = response["meta"]["code"];
                if (code == 200)
                {
                    JsonObject user = (JsonObject)response["response"]["user"];
                    // A missing photo prefix becomes "no", so the photo URL is still built.
                    PreviewPhoto photos = new PreviewPhoto() { prefix = (string)user["photo"]["prefix"] == null ? "no" : (string)user["photo"]["prefix"], suffix = (string)user["photo"]["suffix"] };

                    // A missing first or last name becomes the text "Null".
                    string fname = (string)user["firstName"] == null ? "Null" : (string)user["firstName"];
                    string lname = (string)user["lastName"] == null ? "Null" : (string)user["lastName"];

                    UserHelper.user = new User()
                    {
                        id = (string)user["id"],
                        firstName = fname,
                        lastName = lname,
                        photo = photos
                    };
                    // The id is saved in settings so the signed-in user is kept there.
                    CheckInEveryDay.SettingsHelper.Settings[CheckInEveryDay.SettingsHelper.USER_ID] = UserHelper.user.id;
                    return HttpStatusCode.OK;
                }
            }
            catch (Exception e)
            {
                // Network, parse and cast failures all come back as NotFound, so callers cannot
                // tell them apart.
                return HttpStatusCode.NotFound;
            }
            return HttpStatusCode.NotFound;
        }
        
    }
}
