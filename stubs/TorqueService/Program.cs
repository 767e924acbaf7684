// Stand-in for the torque data web service (it cannot be had here): answers the app's
// GET reference/torques?date=<last update> from torques.json beside it, on the address given with
// --urls. A date at or after the data's release date gets "No Update Needed"; any other date, or
// none, gets the data as {"data":[<one AllData object>]}.
using System;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var app = WebApplication.CreateBuilder(args).Build();
var file = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "torques.json")));
var releaseDate = DateTime.Parse((string)file["ReleaseDate"], CultureInfo.InvariantCulture);

app.MapGet("/api/reference/torques", (HttpRequest request) =>
{
    if (DateTime.TryParse(request.Query["date"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var asked) && asked >= releaseDate)
        return Results.Text("No Update Needed");
    var answer = new JsonObject { ["data"] = new JsonArray(file["Data"].DeepClone()) };
    return Results.Text(answer.ToJsonString(), "application/json");
});

app.Run();
