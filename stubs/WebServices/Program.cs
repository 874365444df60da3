// Stand-in for the game's two web servers, reached through the http_proxy setting:
// the high-score server (page address registration and the site-lock) and the stats server.
// The site-lock is a licence check and this stand-in always refuses it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
WebApplication app = builder.Build();
string secretKey = app.Configuration["SecretKey"] ?? "SECRET_KEY_PLACEHOLDER";
string redirect = app.Configuration["Redirect"] ?? "http://www.gamestudio.example/play/";
Dictionary<string, Dictionary<string, string>> sessions = new Dictionary<string, Dictionary<string, string>>();

string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

app.MapGet("/highscore-system/highscoreurl.php", (string sitename, string hash) =>
{
	if (hash != Md5("SALT_PLACEHOLDER" + secretKey)) return Results.StatusCode(403);
	Console.WriteLine("site registered: " + sitename);
	return Results.Text("");
});

app.MapGet("/highscore-system/highscores.php", (string game_site) =>
{
	Console.WriteLine("site-lock refused: " + game_site);
	return Results.Text(redirect);
});

IResult Store(HttpRequest request)
{
	if (request.Query["hash"] != Md5("777String777" + request.Query["games_started"] + secretKey)) return Results.StatusCode(403);
	string row;
	lock (sessions)
	{
		Dictionary<string, string> counters;
		if (!sessions.TryGetValue(request.Query["rand_session_id"], out counters))
			sessions[request.Query["rand_session_id"]] = counters = new Dictionary<string, string>();
		foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> q in request.Query)
			if (q.Key != "hash") counters[q.Key] = q.Value;
		row = string.Join(" ", counters.Select(c => c.Key + "=" + c.Value));
	}
	Console.WriteLine(request.Path + " stored: " + row);
	return Results.Text(row);
}

app.MapGet("/insert.php", Store);
app.MapGet("/update.php", Store);

app.Run();
