// Runs the example host and reads its links as "id title".
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

/// <summary>
/// The class fixture shares one host across both tests, while each Links call opens its own client.
/// </summary>
public class PageTests(WebApplicationFactory<Program> factory) : IClassFixture<WebApplicationFactory<Program>>
{
    private async Task<string[]> Links(string module)
    {
        // The module JSON is escaped because its quotes, braces and colons would otherwise break
        // the query string.
        var page = await factory.CreateClient().GetStringAsync("/?module=" + Uri.EscapeDataString(module));
        Assert.Contains("<ul>", page);
        // Each match joins the id and the link text with a space, so a link ending in
        // filenet-record-collection/c1">Maps</a> gives "c1 Maps".
        return Regex.Matches(page, "filenet-record-collection/(\\w+)\">(.*)</a>").Select(m => m.Groups[1] + " " + m.Groups[2]).ToArray();
    }

    [Fact]
    public async Task ListsTheConfiguredCollectionsOldestFirst()
    {
        // The code list has a leading space, an empty entry, a trailing comma and a lowercase
        // code, yet exactly two links are expected, in this order.
        Assert.Equal(new[] { "c1 Maps", "c3 Manuscripts" }, await Links("{\"ModuleConfig\":{\"CollectionCodes\":\" map;;MS,\"}}"));
    }

    [Fact]
    public async Task ShowsAnEmptyListWithNoCodes()
    {
        Assert.Empty(await Links("{\"ModuleConfig\":{}}"));
    }
}
