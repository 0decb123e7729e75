// Stand-in for the app's backend (mobile-api), the sign-in service's API (v2/users/self) and the
// error-report service (1/classes/CheckInError): users and venues from data.json, state in memory.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace Server;

public record Photo(string Prefix, string Suffix);
public record User(string Id, string Token, string FirstName, string LastName, Photo Photo);
public record Venue(string Id, string Name, string Address, double Lat, double Lng);
public record Checkin(string Id, Schedule Schedule, int Count, double Delay, DateTime Created);

public class Schedule
{
    public string CronId, UserId;
    public Venue Venue;
    public DateTime Start;
    public double Delay;
    public int Days, Done, Count;
    public DateTime End => Start.AddDays(Days);
    public DateTime Next => Start.AddHours(Delay * Done);
}

public static class StandInServer
{
    public static List<User> Users;
    public static List<Venue> Venues;
    public static List<Schedule> Schedules;
    public static List<Checkin> Checkins;
    public static List<string> Reports;
    public static Func<DateTime> Now;
    static readonly object Gate = new object();
    static int lastId;
    static readonly JsonSerializerOptions Web = new JsonSerializerOptions(JsonSerializerDefaults.Web), Raw = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEEAAABBCAAAAACrnJaZAAAAKklEQVR42u3MQREAAAwCIPuX1hC7/SAA6VUMBoPBYDAYDAaDwWAwGJ6HAbt7cXBmt/HrAAAAAElFTkSuQmCC");

    public static void Main(string[] args)
    {
        var i = Array.FindIndex(args, a => a.StartsWith("--urls"));
        var url = i < 0 ? Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:5080" : args[i].Length > 6 ? args[i][7..] : args[i + 1];
        var app = Start(url);
        Console.WriteLine("stand-in server listening on " + string.Join(", ", app.Urls));
        app.WaitForShutdownAsync().GetAwaiter().GetResult();
    }

    public static WebApplication Start(string url)
    {
        var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), Web);
        lock (Gate)
        {
            (Users, Venues, Now, lastId) = (data.Users, data.Venues, () => DateTime.UtcNow, 0);
            (Schedules, Checkins, Reports) = (new List<Schedule>(), new List<Checkin>(), new List<string>());
        }
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        app.MapGet("/v2/users/self", (HttpRequest r, string oauth_token) => Auth(oauth_token, u =>
        {
            // The photo prefix points back at this server, whereas Foursquare's prefixes point at
            // its own image host.
            var photo = new { prefix = $"{r.Scheme}://{r.Host}{u.Photo.Prefix}", suffix = u.Photo.Suffix };
            return J(new { meta = new { code = 200 }, response = new { user = new { id = u.Id, firstName = u.FirstName, lastName = u.LastName, photo } } });
        }));
        // The size segment is ignored and every known photo gets the same image, whereas
        // Foursquare's image host serves the picture at the size named in the path.
        app.MapGet("/photos/{size}/{file}", (string file) =>
            Users.Any(u => u.Photo.Suffix == "/" + file) ? Results.Bytes(Png, "image/png") : Results.NotFound());
        app.MapGet("/mobile-api/venues/{ll}/{token}/{query?}", (string ll, string token, string query) => Auth(token, u =>
        {
            var p = ll.Split(',');
            if (p.Length != 2 || !D(p[0], out var lat) || !D(p[1], out var lng))
            {
                return Results.BadRequest();
            }
            var venues = Venues.Select(v => (v, d: Km(lat, lng, v.Lat, v.Lng))).Where(x => x.d <= 3)
                .Where(x => string.IsNullOrEmpty(query) || x.v.Name.Contains(query, StringComparison.OrdinalIgnoreCase))
                .OrderBy(x => x.d).Select(x => new { id = x.v.Id, name = x.v.Name, location = new { address = x.v.Address, lat = x.v.Lat, lng = x.v.Lng } }).ToList();
            return J(new { response = new { venues } });
        }));
        app.MapPost("/mobile-api/ScheduleAPI", async (HttpRequest r) =>
        {
            var body = await new StreamReader(r.Body).ReadToEndAsync();
            lock (Gate)
            {
                return Post(body);
            }
        });
        app.MapGet("/mobile-api/schedule/{token}", (string token) => Auth(token, u => J(Schedules.Where(s => s.UserId == u.Id).Select(s => new
        {
            CronId = s.CronId, venueId = s.Venue.Id, venueName = s.Venue.Name, venueLL = LL(s.Venue), venueLM = s.Venue.Address ?? "",
            count = s.Count, delay = s.Delay, week = new int[0], ScheduledDate = Iso(s.Next < s.End ? s.Next : s.Start.AddHours(s.Delay * (s.Done - 1)))
        }).ToList())));
        app.MapGet("/mobile-api/checkins/{token}", (string token) => Auth(token, u => J(Checkins.Where(c => c.Schedule.UserId == u.Id).OrderByDescending(c => c.Created).Select(c => new
        {
            id = c.Id, venueId = c.Schedule.Venue.Id, venueLL = LL(c.Schedule.Venue), venueLM = c.Schedule.Venue.Address ?? "",
            venueName = c.Schedule.Venue.Name, userId = u.Id, count = c.Count, delay = c.Delay, week = new int[0],
            ScheduledDate = Iso(c.Created), CreatedDate = Iso(c.Created),
            isEnable = Schedules.Contains(c.Schedule) && Now() < c.Schedule.End, cronId = c.Schedule.CronId
        }).ToList())));
        // Any body is kept as sent and answered with 201 and a fresh objectId; the application-key
        // headers that Parse's REST API requires are not checked here.
        app.MapPost("/1/classes/CheckInError", async (HttpRequest r) =>
        {
            var body = await new StreamReader(r.Body).ReadToEndAsync();
            lock (Gate)
            {
                Reports.Add(body);
            }
            Console.WriteLine("error report: " + body);
            return J(new { objectId = Guid.NewGuid().ToString("N")[..10], createdAt = Iso(DateTime.UtcNow) }, 201);
        });
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static IResult Post(string body)
    {
        var t = body.Trim();
        var f = Regex.Matches(t, @"(['""])(.*?)\1\s*:\s*(['""])(.*?)\3").ToDictionary(m => m.Groups[2].Value, m => m.Groups[4].Value);
        string V(string k) => f.GetValueOrDefault(k);
        double delay = 24;
        int days = 4;
        var add = V("venueId") != null;
        var s = Schedules.FirstOrDefault(x => x.CronId == V(V("action") == null ? "cronId" : "id"));
        if (!t.StartsWith('{') || !t.EndsWith('}') || (V("interval") != null && (!D(V("interval"), out delay) || delay <= 0))
            || (V("days") != null && (!int.TryParse(V("days"), out days) || days <= 0))
            || (!add && (V("action") == null ? V("cronId") == null : V("action") != "restart" || V("id") == null)))
        {
            return Results.BadRequest();
        }
        if (add)
        {
            var v = Venues.FirstOrDefault(x => x.Id == V("venueId"));
            if (v == null || !Users.Any(u => u.Id == V("userId")))
            {
                return Results.NotFound();
            }
            Schedules.Add(s = new Schedule { CronId = "c" + ++lastId, UserId = V("userId"), Venue = v });
        }
        else if (s == null)
        {
            return Results.NotFound();
        }
        else if (V("action") == null)
        {
            Schedules.Remove(s);
            return J(new { id = s.CronId });
        }
        (s.Start, s.Delay, s.Days, s.Done) = (Now(), add || V("interval") != null ? delay : s.Delay, add || V("days") != null ? days : s.Days, 0);
        CheckIn(s);
        return J(new { id = s.CronId });
    }

    static void CheckIn(Schedule s)
    {
        var when = s.Next;
        s.Done++;
        s.Count++;
        Checkins.Add(new Checkin("k" + (Checkins.Count + 1), s, s.Count, s.Delay, when));
    }

    static IResult J(object o, int code = 200) => Results.Json(o, Raw, statusCode: code);

    static IResult Auth(string token, Func<User, IResult> f)
    {
        lock (Gate)
        {
            var u = Users.FirstOrDefault(x => x.Token == token);
            foreach (var s in Schedules)
            {
                while (s.Next <= Now() && s.Next < s.End)
                {
                    CheckIn(s);
                }
            }
            return u == null ? Results.Unauthorized() : f(u);
        }
    }

    static bool D(string s, out double d) => double.TryParse(s, CultureInfo.InvariantCulture, out d);

    static string LL(Venue v) => FormattableString.Invariant($"{v.Lat},{v.Lng}");

    static string Iso(DateTime d) => d.ToUniversalTime().ToString("o");

    static double Km(double lat1, double lng1, double lat2, double lng2)
    {
        double R(double x) => x * Math.PI / 180;
        var a = Math.Pow(Math.Sin(R(lat2 - lat1) / 2), 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Pow(Math.Sin(R(lng2 - lng1) / 2), 2);
        return 12742 * Math.Asin(Math.Sqrt(a));
    }

    record Data(List<User> Users, List<Venue> Venues);
}
