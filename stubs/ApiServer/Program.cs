// Stand-in for the program's service (AppSettings.Host), which can't be had here. It answers
// exactly the requests that OpenApiClient and NoticePopup make, and listens where --urls says:
//   dotnet run --project stubs/ApiServer --urls http://127.0.0.1:PORT
// The licence is always refused, as a licence server stand-in must; the notices come from
// notices.json beside the server.
using System.Net;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var notices = JsonSerializer.Deserialize<List<Notice>>(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "notices.json")), JsonSerializerOptions.Web)!
    .OrderByDescending(notice => notice.PostedAt)
    .ToList();

app.MapPost("/licence/regist", () => Results.Ok());
app.MapPost("/licence/unregist", () => Results.Ok());

// LicenceState is never 0, the valid state, so the program reports an expired licence.
app.MapPost("/licence/state", (ManageForm form) => new { LicenceState = 1, ManageKey = form.Key });

app.MapGet("/notices", (int? page, int? pageSize) =>
{
    int current = page ?? 1, size = pageSize ?? 5;
    return new
    {
        Posts = notices.Skip((current - 1) * size).Take(size)
            .Select(notice => new { notice.Id, notice.Title, notice.PostedAt }),
        Pagination = new { CurrentPage = current, TotalPages = (notices.Count + size - 1) / size },
    };
});

app.MapGet("/notice/{id:int}", (int id) =>
{
    var notice = notices.FirstOrDefault(notice => notice.Id == id);
    if (notice == null) return Results.NotFound();

    var title = WebUtility.HtmlEncode(notice.Title);
    return Results.Content(
        $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head>" +
        $"<body><h1>{title}</h1><p>{notice.PostedAt:yyyy-MM-dd}</p><p>{WebUtility.HtmlEncode(notice.Text)}</p></body></html>",
        "text/html; charset=utf-8");
});

app.Run();

record ManageForm(string ApiKey, string Key);

record Notice(int Id, string Title, DateTime PostedAt, string Text);
