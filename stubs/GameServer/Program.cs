// Stands in for the game server at http://game-server.example that GL_ServerCommunication,
// GL_WindowAD and GL_DownloadLogic call: leaderboard upload/fetch, the cross-promotion ad list,
// ad event reports and the ad video. Bodies in and out are base64 of UTF-8 JSON. Everything is
// kept in memory. Listens on 127.0.0.1 only (port from --urls, default 5077); the game reaches it
// through http_proxy, so requests are routed by path only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
int port = 5077;
string urls = builder.Configuration["urls"];
if (!string.IsNullOrEmpty(urls))
{
    string first = urls.Split(';')[0].Replace("*", "localhost").Replace("+", "localhost");
    port = new Uri(first).Port;
}
builder.WebHost.UseUrls("http://127.0.0.1:" + port);
WebApplication app = builder.Build();

object gate = new object();
// Latest uploaded score per platformid (the game uploads its best score each time).
Dictionary<string, SUserinfo> scores = new Dictionary<string, SUserinfo>();
List<JsonNode> reports = new List<JsonNode>();
JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

// A blank placeholder video: just an MP4 "ftyp" box, no frames.
byte[] video = new byte[] { 0, 0, 0, 20, (byte)'f', (byte)'t', (byte)'y', (byte)'p', (byte)'i', (byte)'s', (byte)'o', (byte)'m',
    0, 0, 0, 0, (byte)'i', (byte)'s', (byte)'o', (byte)'m' };

app.MapPost("/game/leboard/uploadScore", async (HttpRequest request) =>
{
    SUserinfo user = Decode<SUserinfo>(await ReadBody(request));
    if (user == null || string.IsNullOrEmpty(user.platformid))
    {
        return Answer(new Reply { code = "400", message = "no platformid" }, 400);
    }
    lock (gate)
    {
        scores[user.platformid] = user;
    }
    return Answer(new Reply { code = "200", message = "ok" }, 200);
});

app.MapPost("/game/leboard/fetchScores", async (HttpRequest request) =>
{
    SUserInfoList asked = Decode<SUserInfoList>(await ReadBody(request));
    if (asked == null || asked.data == null)
    {
        return Answer(new Reply { code = "400", message = "no data" }, 400);
    }
    // Only the asked ids that have an uploaded score, in the asked order.
    List<SUserinfo> found = new List<SUserinfo>();
    lock (gate)
    {
        foreach (SUserinfo u in asked.data)
        {
            if (u != null && u.platformid != null && scores.ContainsKey(u.platformid))
            {
                found.Add(scores[u.platformid]);
            }
        }
    }
    return Answer(new SUserInfoList { data = found.ToArray() }, 200);
});

app.MapPost("/support/ad/advertising/fetch", async (HttpRequest request) =>
{
    SAdInfo info = Decode<SAdInfo>(await ReadBody(request));
    if (info == null)
    {
        return Answer(new Reply { code = "400", message = "no ad request" }, 400);
    }
    SAD_CB_Info ad = new SAD_CB_Info();
    ad.identifier = "standin-ad-0001";
    ad.productid = "normerio.bump.ball.thunder.color";
    ad.productname = "Placeholder Ball Demo";
    ad.producticon = "";
    ad.mediaurl = request.Scheme + "://" + request.Host + "/media/ad.mp4";
    ad.clickurl = "https://play.google.com/store/apps/details?id=normerio.ballblast.cannon.fireup";
    ad.adtype = 0;
    return Answer(new SAD_CB_Infos { datas = new SAD_CB_Info[] { ad } }, 200);
});

app.MapPost("/support/events/ad/report", async (HttpRequest request) =>
{
    JsonNode body = Decode<JsonNode>(await ReadBody(request));
    if (body == null)
    {
        return Answer(new Reply { code = "400", message = "no report" }, 400);
    }
    lock (gate)
    {
        // SAD_Report_Infos: {"datas":[SAD_Report_Info, ...]}; any other object is kept as one report.
        if (body is JsonObject && body["datas"] is JsonArray)
        {
            foreach (JsonNode r in body["datas"].AsArray())
            {
                reports.Add(r == null ? null : r.DeepClone());
            }
        }
        else
        {
            reports.Add(body);
        }
    }
    return Answer(new Reply { code = "200", message = "ok" }, 200);
});

app.MapGet("/media/ad.mp4", () => Results.Bytes(video, "video/mp4"));

// Plain JSON (not base64) of what the server keeps, for checks.
app.MapGet("/debug/state", () =>
{
    lock (gate)
    {
        JsonObject state = new JsonObject();
        state["scores"] = JsonSerializer.SerializeToNode(new List<SUserinfo>(scores.Values), json);
        JsonArray kept = new JsonArray();
        foreach (JsonNode r in reports)
        {
            kept.Add(r == null ? null : r.DeepClone());
        }
        state["reports"] = kept;
        return Results.Text(state.ToJsonString(), "application/json");
    }
});

app.Run();

async Task<string> ReadBody(HttpRequest request)
{
    using (StreamReader reader = new StreamReader(request.Body, Encoding.UTF8))
    {
        return await reader.ReadToEndAsync();
    }
}

// Base64 of UTF-8 JSON to T; null when the body is not that.
T Decode<T>(string body) where T : class
{
    try
    {
        string text = Encoding.UTF8.GetString(Convert.FromBase64String(body.Trim()));
        return JsonSerializer.Deserialize<T>(text, json);
    }
    catch (FormatException)
    {
        return null;
    }
    catch (JsonException)
    {
        return null;
    }
}

IResult Answer(object value, int status)
{
    string text = JsonSerializer.Serialize(value, value.GetType(), json);
    return Results.Text(Convert.ToBase64String(Encoding.UTF8.GetBytes(text)), "text/plain", null, status);
}

public class SUserinfo
{
    public string appid;
    public string platformid;
    public int score;
}

public class SUserInfoList
{
    public SUserinfo[] data;
}

public class SAdInfo
{
    public JsonNode os;
    public JsonNode app;
    public JsonNode device;
}

public class SAD_CB_Info
{
    public string identifier;
    public string productid;
    public string productname;
    public string producticon;
    public string mediaurl;
    public string clickurl;
    public int adtype;
}

public class SAD_CB_Infos
{
    public SAD_CB_Info[] datas;
}

public class Reply
{
    public string code;
    public string message;
}
