/*
 * Integration tests that drive the running site over HTTP and read its SQLite database through the
 * sqlite3 command. A single HttpClient with a cookie container keeps the session for the whole
 * test, so after one login the later requests are made as that user. Each test makes its own users
 * and products under random names, so no test relies on another's data. Helpers sign up customers,
 * insert admins straight into the table and upload products as multipart forms.
 */
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Drives the site that ./run.sh test serves, with its own session; BRIRELIO_URL and BRIRELIO_DB come from there.
public class SiteTests
{
    /// <summary>
    /// Heading that identifies the home page, which the protected pages return when the right kind
    /// of user is not logged in.
    /// </summary>
    const string Home = "<h1>brirelio</h1>";
    /// <summary>
    /// The cookie container keeps the session cookie, so a login made by one request carries over
    /// to the requests after it.
    /// </summary>
    readonly HttpClient web = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        // Falls back to a local address when BRIRELIO_URL is unset.
        BaseAddress = new Uri(Environment.GetEnvironmentVariable("BRIRELIO_URL") ?? "http://127.0.0.1:8180/")
    };

    Task<string> Get(string path) => web.GetStringAsync(path);

    async Task<string> Post(string path, params string[] form)
    {
        var fields = new Dictionary<string, string>();
        // Reads the arguments as name, value pairs. For example, ("username","a","password","pw")
        // gives two fields, and a repeated name keeps its last value.
        for (int i = 0; i < form.Length; i += 2) fields[form[i]] = form[i + 1];
        var answer = await web.PostAsync(path, new FormUrlEncodedContent(fields));
        return await answer.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Puts "n" before the first 8 hex digits of a new GUID, as in n3f2a9c1b, which gives names
    /// unlikely to collide across tests.
    /// </summary>
    static string Unique() => "n" + Guid.NewGuid().ToString("N")[..8];

    static string Sql(string sql)
    {
        // Runs one statement against the database file and returns its trimmed output, such as a
        // single count.
        var start = new ProcessStartInfo("sqlite3") { RedirectStandardOutput = true };
        start.ArgumentList.Add(Environment.GetEnvironmentVariable("BRIRELIO_DB")!);
        start.ArgumentList.Add(sql);
        using var sqlite = Process.Start(start)!;
        var output = sqlite.StandardOutput.ReadToEnd().Trim();
        // The output is read to the end before waiting, so a full output pipe cannot block the
        // exit.
        sqlite.WaitForExit();
        return output;
    }

    async Task<string> SignUpAndLogIn()
    {
        var name = Unique();
        await Post("Account/signupcheck", "username", name, "email", name + "@example.com", "password", "pw");
        await Post("Account/loginn", "username", name, "password", "pw");
        return name;
    }

    Task<string> LogInAdmin()
    {
        var name = Unique();
        // Admins are inserted directly into the table because the admin sign-up page only works
        // for a logged-in admin.
        Sql($"INSERT INTO admins (username, password) VALUES ('{name}', 'pw')");
        return Post("Admin/loginn", "username", name, "password", "pw");
    }

    Task<HttpResponseMessage> SaveProduct(string name, string fileName) =>
        web.PostAsync("Admin/saveprod", new MultipartFormDataContent
        {
            { new StringContent(name), "productname" }, { new StringContent("3"), "quantity" }, { new StringContent("9"), "price" },
            { new ByteArrayContent(Encoding.ASCII.GetBytes("picture")), "file", fileName }
        });

    async Task<string> AddProduct()
    {
        var name = Unique();
        await LogInAdmin();
        await SaveProduct(name, name + ".png");
        return name;
    }

    async Task<string> ProductId(string name) =>
        Regex.Match(await Get("Admin/UPdateProducts"), name + @" <a href=""/Admin/Update\?id=(\d+)""").Groups[1].Value;

    [Fact]
    public async Task HomePageLinksAndFreeEmail()
    {
        var page = await Get("");
        foreach (var link in new[] { "/Account/login", "/Account/signup", "/Admin/login", "/Account/Addadmin" })
            Assert.Contains($"href=\"{link}\"", page);
        // CheckUserName answers "true" for an email no one has used.
        Assert.Equal("true", await Get($"Account/CheckUserName?email={Unique()}@example.com"));
    }

    [Fact]
    public async Task SignUpThenLogIn()
    {
        var name = Unique();
        Assert.Contains("<h1>Log in</h1>", await Post("Account/signupcheck", "username", name, "email", name + "@example.com", "password", "pw"));
        // After sign-up, the same email is reported as taken.
        Assert.Equal("false", await Get($"Account/CheckUserName?email={name}@example.com"));
        // A wrong password returns the login page again.
        Assert.Contains("<h1>Log in</h1>", await Post("Account/loginn", "username", name, "password", "wrong"));
        Assert.Contains($"Welcome, {name}", await Post("Account/loginn", "username", name, "password", "pw"));
        await Post("Account/signupcheck", "username", name + "b", "email", "", "password", "pw");
        // After a sign-up with an empty email, the address built from that username is still
        // reported free.
        Assert.Equal("true", await Get($"Account/CheckUserName?email={name}b@example.com"));
    }

    [Fact]
    public async Task AdminAddsAdminWhoCanLogIn()
    {
        var name = Unique();
        await LogInAdmin();
        // With an admin logged in, admin sign-up succeeds and returns the home page.
        Assert.Contains(Home, await Post("Account/adminsignUp", "username", name, "password", "pw"));
        await Get("Account/logout");
        await Post("Account/adminsignUp", "username", name + "b", "password", "pw");
        // Once logged out, admin sign-up does not create a working account, so the "b" name is
        // refused.
        Assert.Contains("<h1>Admin log in</h1>", await Post("Admin/loginn", "username", name + "b", "password", "pw"));
        Assert.Contains("<h1>Admin log in</h1>", await Post("Admin/loginn", "username", name, "password", "wrong"));
        // An admin created by a logged-in admin can log in with the right password.
        Assert.Contains("<h1>Admin</h1>", await Post("Admin/loginn", "username", name, "password", "pw"));
    }

    [Fact]
    public async Task CartAndCheckoutNeedACustomer()
    {
        // Without a customer session, the cart and checkout show the home page.
        Assert.Contains(Home, await Get("Cart/shoppingcart"));
        Assert.Contains(Home, await Get("Cart/checkout"));
        await SignUpAndLogIn();
        // After a customer logs in, both pages render their own headings.
        Assert.Contains("<h1>Shopping cart</h1>", await Get("Cart/shoppingcart"));
        Assert.Contains("<h1>Checkout</h1>", await Get("Cart/checkout"));
    }

    [Fact]
    public async Task LogOutEndsSessionAndEmptiesOwnOrders()
    {
        var name = await SignUpAndLogIn();
        // Adds one order for this customer and one for CId 0, so the test can show that logout
        // removes only the customer's own orders.
        Sql($"INSERT INTO orders (CId) SELECT CId FROM customers WHERE username = '{name}'; INSERT INTO orders (CId) VALUES (0)");
        Assert.Contains(Home, await Get("Account/logout"));
        Assert.Contains(Home, await Get("Account/GoHome"));
        // The logged-out customer has no orders left.
        Assert.Equal("0", Sql($"SELECT COUNT(*) FROM orders JOIN customers USING (CId) WHERE username = '{name}'"));
        // Another customer's order is untouched.
        Assert.Equal("1", Sql("SELECT COUNT(*) FROM orders WHERE CId = 0"));
    }

    [Fact]
    public async Task AdminPagesNeedAnAdmin()
    {
        // Every admin page, including those taking an id, falls back to the home page without an
        // admin session.
        foreach (var page in new[] { "viewallproducts", "DelProducts", "UPdateProducts", "Add_Product", "DeleteItem1?id=1", "Update?id=1", "Search_Product", "Gallery" })
            Assert.Contains(Home, await Get("Admin/" + page));
    }

    [Fact]
    public async Task AddProductWithPicture()
    {
        var name = await AddProduct();
        Assert.Contains($"<li>{name}, quantity 3, price 9</li>", await Get("Admin/viewallproducts"));
        Assert.Contains($"<img src=\"/Uploads/images/{name}.png\"", await Get("Admin/Gallery"));
        // The uploaded file is served back at its stored path with the same content.
        Assert.Equal("picture", await Get($"Uploads/images/{name}.png"));
        // searchbyName answers "false" for a product name that already exists.
        Assert.Equal("false", await Get($"Admin/searchbyName?productname={name}"));
        // An .html upload is refused.
        await SaveProduct(name + "b", name + "b.html");
        await Get("Account/logout");
        // After logout, even a .png upload is refused.
        await SaveProduct(name + "c", name + "c.png");
        // Neither refused upload left a product row.
        Assert.Equal("0", Sql($"SELECT COUNT(*) FROM products WHERE productname IN ('{name}b', '{name}c')"));
        // The refused .html file is not served.
        Assert.Equal(HttpStatusCode.NotFound, (await web.GetAsync($"Uploads/images/{name}b.html")).StatusCode);
    }

    [Fact]
    public async Task SearchByExactName()
    {
        var name = await AddProduct();
        // Search matches the exact name and lists the product.
        Assert.Contains($"<li>{name}, quantity 3", await Post("Admin/Search_Product", "search", name));
        // A name with one extra character finds nothing.
        Assert.Contains("No product has that name", await Post("Admin/Search_Product", "search", name + "x"));
    }

    [Fact]
    public async Task UpdateProduct()
    {
        var name = await AddProduct();
        var id = await ProductId(name);
        // The update form is prefilled with the product's current name.
        Assert.Contains($"name=\"productname\" value=\"{name}\"", await Get($"Admin/Update?id={id}"));
        await Post("Admin/Update1", "id", id, "productname", name + "b", "quantity", "4", "price", "10");
        Assert.Contains($"<li>{name}b, quantity 4, price 10</li>", await Get("Admin/viewallproducts"));
        // An id with no product gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await web.GetAsync("Admin/Update?id=0")).StatusCode);
        await Get("Account/logout");
        await Post("Admin/Update1", "id", id, "productname", name + "c", "quantity", "4", "price", "10");
        // An update sent after logout leaves the stored name as the "b" value.
        Assert.Equal(name + "b", Sql($"SELECT productname FROM products WHERE PId = {id}"));
    }

    [Fact]
    public async Task DeleteProduct()
    {
        var name = await AddProduct();
        await Get($"Admin/DeleteItem1?id={await ProductId(name)}");
        // The deleted product no longer appears in the delete list.
        Assert.DoesNotContain(name, await Get("Admin/DelProducts"));
    }
}
