// Stand-in for the level server that the level editor downloads its levels from and uploads them
// to (levels.example): no such server is on this machine. GET /editor/levels.json serves its levels
// file; a POST to /editor/ stores the multipart field "userfile" as that file. Its own process,
// listening on 127.0.0.1 (--urls); the editor reaches it through http_proxy.
// Usage: LevelServer --file LEVELS_FILE --urls http://127.0.0.1:PORT
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication app = WebApplication.Create(args);
string file = Path.GetFullPath(app.Configuration["file"] ?? "levels.json");
app.MapGet("/editor/levels.json", () => File.Exists(file) ? Results.File(file, "text/plain") : Results.NotFound());
app.MapPost("/editor/", async (HttpRequest request) =>
{
    IFormFile upload = (await request.ReadFormAsync()).Files["userfile"];
    if (upload == null)
    {
        return Results.BadRequest("no userfile");
    }
    using (FileStream stream = File.Create(file))
    {
        await upload.CopyToAsync(stream);
    }
    Console.WriteLine("stored " + upload.Length + " bytes in " + file);
    return Results.Text("ok");
});
Console.WriteLine("level server: " + file);
await app.RunAsync();
