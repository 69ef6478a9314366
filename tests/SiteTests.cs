using System.Net;
using Xunit;

// Drives the site that ./run.sh test serves, with its own session; BRIRELIO_URL comes from there.
public class SiteTests
{
    const string Home = "<h1>brirelio</h1>";
    readonly HttpClient web = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri(Environment.GetEnvironmentVariable("BRIRELIO_URL") ?? "http://127.0.0.1:8180/")
    };

    Task<string> Get(string path) => web.GetStringAsync(path);

    async Task<string> Post(string path, params string[] form)
    {
        var fields = new Dictionary<string, string>();
        for (int i = 0; i < form.Length; i += 2) fields[form[i]] = form[i + 1];
        var answer = await web.PostAsync(path, new FormUrlEncodedContent(fields));
        return await answer.Content.ReadAsStringAsync();
    }

    static string Unique() => "n" + Guid.NewGuid().ToString("N")[..8];

    [Fact]
    public async Task HomePageLinksAndFreeEmail()
    {
        var page = await Get("");
        foreach (var link in new[] { "/Account/login", "/Account/signup", "/Admin/login", "/Account/Addadmin" })
            Assert.Contains($"href=\"{link}\"", page);
        Assert.Equal("true", await Get($"Account/CheckUserName?email={Unique()}@example.com"));
    }
}
