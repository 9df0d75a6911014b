// Stand-in for the Facebook SDK (FB, FBResult, FBSettings, namespaces Facebook and
// Facebook.MiniJSON). Not the SDK: written from this project's callers, it keeps an in-memory
// social graph and answers the graph paths FbUtil calls from what was posted to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
    /// <summary>
    /// Only GET and POST exist in this stub; the SDK's HttpMethod also has DELETE.
    /// </summary>
    public enum HttpMethod { GET, POST }
    public delegate void FacebookDelegate(FBResult result);
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isGameShown);
}

namespace Facebook.MiniJSON
{
    /// <summary>Plain objects to JSON.</summary>
    public static class Json
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// This stub offers only Serialize and builds it on System.Text.Json, whereas MiniJSON also
        /// has Deserialize.
        /// </summary>
        public static string Serialize(object obj) => JsonSerializer.Serialize(obj, options);
    }
}

public class FBResult
{
    public FBResult(string text, string error = null) { Text = text; Error = error; }
    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FBSettings
{
    /// <summary>
    /// Nothing in this stub reads this flag, whereas the SDK uses it to turn its own logging on or
    /// off.
    /// </summary>
    public static bool Logging;
}

public static class FB
{
    // ---- host side: the graph's data and what the user does in the dialogs ----
    public class Player
    {
        public string id = "100000000000001", name = "Alex Rivera", firstName = "Alex", lastName = "Rivera";
        public string gender = "female", email = "alex.rivera@example.com";
        public string pictureUrl = "https://graph.facebook.com/100000000000001/picture?type=normal";
    }
    public class ScoreEntry { public string name, id; public long score; }
    public class AchievementEntry { public string id, objectId, url, title; }
    public enum LoginOutcome { Success, Cancel, Fail }

    public const string appName = "Arcade game";
    public static Player player = new Player();
    /// <summary>What the user does in the next login dialog (used once).</summary>
    public static LoginOutcome nextLogin;
    public static bool cancelNextRequest;
    /// <summary>The link of each post on the timeline, and the recipients of each app request.</summary>
    public static readonly List<string> feeds = new List<string>();
    public static readonly List<string[]> requests = new List<string[]>();
    public static readonly List<byte[]> photos = new List<byte[]>();
    /// <summary>Every score in the graph: the player's (once posted) and the friends'.</summary>
    public static readonly List<ScoreEntry> scores = new List<ScoreEntry>();
    public static readonly List<AchievementEntry> achievements = new List<AchievementEntry>();

    static readonly HashSet<string> granted = new HashSet<string>();
    static readonly Dictionary<string, string> responses = new Dictionary<string, string>();
    static HideUnityDelegate hideUnity;
    static bool loggedIn;
    static long lastId = 5000000000000;

    public static void AddFriendScore(string name, string id, long score)
    {
        scores.RemoveAll(s => s.id == id);
        scores.Add(new ScoreEntry { name = name, id = id, score = score });
    }

    /// <summary>The next API call to this path answers with this raw text.</summary>
    public static void RespondWith(string path, string text) => responses[Normalize(path)] = text;

    public static void Reset()
    {
        player = new Player();
        nextLogin = LoginOutcome.Success;
        cancelNextRequest = loggedIn = false;
        feeds.Clear(); requests.Clear(); photos.Clear(); scores.Clear(); achievements.Clear();
        granted.Clear(); responses.Clear();
        hideUnity = null;
    }

    // ---- the SDK's members ----
    public static string AppId => "1000000000000";
    public static bool IsLoggedIn => loggedIn;
    public static string UserId => loggedIn ? player.id : "";

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        hideUnity = onHideUnity;
        onInitComplete?.Invoke();
    }

    /// <summary>A cancel or a failure leaves the session as it was.</summary>
    public static void Login(string scope, FacebookDelegate callback = null)
    {
        Dialog(callback, () =>
        {
            LoginOutcome outcome = nextLogin;
            nextLogin = LoginOutcome.Success;
            if (outcome == LoginOutcome.Fail) return new FBResult("", "Login failed: the network is unreachable");
            if (outcome == LoginOutcome.Cancel) return Ok(new { is_logged_in = loggedIn, cancelled = true });
            loggedIn = true;
            granted.UnionWith((scope ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0));
            return Ok(new { is_logged_in = true, user_id = player.id, granted_scopes = granted.ToList() });
        });
    }

    public static void Logout()
    {
        loggedIn = false;
        granted.Clear();
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
        string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
        string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
        FacebookDelegate callback = null)
    {
        if (!loggedIn) { Deliver(callback, Error("Not logged in")); return; }
        Dialog(callback, () =>
        {
            feeds.Add(link);
            return Ok(new { id = player.id + "_" + NewId() });
        });
    }

    /// <summary>With no recipients given, the user picks every friend in the graph (less the
    /// excluded ones, up to maxRecipients).</summary>
    public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        if (!loggedIn) { Deliver(callback, Error("Not logged in")); return; }
        Dialog(callback, () =>
        {
            if (cancelNextRequest) { cancelNextRequest = false; return Ok(new { cancelled = true }); }
            string[] chosen = (to ?? scores.Select(s => s.id).Where(id => id != player.id))
                .Where(id => excludeIds == null || !excludeIds.Contains(id)).Take(maxRecipients ?? int.MaxValue).ToArray();
            requests.Add(chosen);
            return Ok(new { request = NewId(), to = chosen });
        });
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
    {
        FBResult result = Answer(query ?? "", method, formData);
        Deliver(callback, result);
    }

    // ---- the graph ----
    static FBResult Answer(string query, HttpMethod method, WWWForm form)
    {
        string path = Normalize(query);
        if (responses.Remove(path, out string raw)) return new FBResult(raw);
        if (!loggedIn) return Error("Not logged in");

        string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        string node = parts.Length > 0 ? parts[0] : "", edge = parts.Length == 2 ? parts[1] : parts.Length == 1 ? "" : null;
        bool get = method == HttpMethod.GET, post = method == HttpMethod.POST, me = node == player.id;
        Dictionary<string, string> fields = form?.fields ?? new Dictionary<string, string>();
        string value;

        if (me && edge == "" && get) return Ok(PlayerFields(query));
        if (me && edge == "permissions" && get)
        {
            var perms = new Dictionary<string, object> { ["installed"] = 1 };
            foreach (string s in granted) perms[s] = 1;
            return Data(new[] { perms });
        }
        if (me && edge == "scores" && get) return Data(scores.Where(s => s.id == player.id).Select(ScoreJson));
        if (node == AppId && edge == "scores" && get) return Data(scores.OrderByDescending(s => s.score).Select(ScoreJson));
        if (me && edge == "achievements" && get) return Data(achievements.Select(AchievementJson));
        if (!(me && post && (edge == "scores" || edge == "achievements" || edge == "photos")))
            return Error("400 Bad Request: unknown path " + path);
        if (!granted.Contains("publish_actions")) return Error("403 Forbidden: publish_actions permission is required");

        if (edge == "scores")
        {
            if (!fields.TryGetValue("score", out value) || !long.TryParse(value, out long score)) return Error("400 Bad Request: no score");
            AddFriendScore(player.name, player.id, score);
            return new FBResult("true");
        }
        if (edge == "achievements")
        {
            if (!fields.TryGetValue("achievement", out value) || string.IsNullOrEmpty(value)) return Error("400 Bad Request: no achievement");
            AchievementEntry a = achievements.FirstOrDefault(x => x.url == value);
            if (a == null)
            {
                string file = value.TrimEnd('/').Split('/').Last().Split('.')[0];
                a = new AchievementEntry { id = NewId(), objectId = NewId(), url = value, title = file.Length > 0 ? char.ToUpperInvariant(file[0]) + file.Substring(1) : value };
                achievements.Add(a);
            }
            return Ok(new { id = a.id });
        }
        if (form?.binaryData == null || !form.binaryData.TryGetValue("image", out byte[] image) || image == null)
            return Error("400 Bad Request: no image");
        photos.Add(image);
        string id = NewId();
        return Ok(new { id, post_id = player.id + "_" + id });
    }

    /// <summary>The player's fields that the query asks for (email only with that scope).</summary>
    static Dictionary<string, object> PlayerFields(string query)
    {
        int at = query.IndexOf("fields=", StringComparison.Ordinal);
        var answer = new Dictionary<string, object> { ["id"] = player.id };
        foreach (string f in (at < 0 ? "name" : query.Substring(at + 7).Split('&')[0]).Split(','))
        {
            object v = f == "name" ? player.name : f == "first_name" ? player.firstName : f == "last_name" ? player.lastName
                : f == "gender" ? player.gender : f == "email" && granted.Contains("email") ? player.email
                : f == "picture" ? new { data = new { url = player.pictureUrl, is_silhouette = false } } : null;
            if (v != null) answer[f] = v;
        }
        return answer;
    }

    static object Who(string name, string id) => new { name, id };
    static object ScoreJson(ScoreEntry s) => new { user = Who(s.name, s.id), score = s.score, application = Who(appName, AppId), type = "score" };
    static object AchievementJson(AchievementEntry a) => new
    {
        id = a.id, from = Who(player.name, player.id), application = Who(appName, AppId),
        data = new { achievement = new { id = a.objectId, url = a.url, type = "game.achievement", title = a.title } }
    };

    /// <summary>A path without query string or trailing '/', "me" as the player's id.</summary>
    static string Normalize(string query)
    {
        string[] parts = query.Split('?')[0].Split('/', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (parts.Length > 0 && parts[0] == "me") parts[0] = player.id;
        return "/" + string.Join("/", parts);
    }

    /// <summary>A dialog hides the game while it is open, as the SDK's own UI does.</summary>
    static void Dialog(FacebookDelegate callback, Func<FBResult> userChoice)
    {
        hideUnity?.Invoke(false);
        EngineHost.Post(() =>
        {
            FBResult result = userChoice();
            hideUnity?.Invoke(true);
            callback?.Invoke(result);
        });
    }

    /// <summary>Answers arrive on the next frame, as the SDK's do.</summary>
    static void Deliver(FacebookDelegate callback, FBResult result) => EngineHost.Post(() => callback?.Invoke(result));

    static string NewId() => (++lastId).ToString();
    static FBResult Ok(object answer) => new FBResult(Json.Serialize(answer));
    static FBResult Data(IEnumerable<object> items) => Ok(new { data = items });
    static FBResult Error(string error) => new FBResult("", error);
}
