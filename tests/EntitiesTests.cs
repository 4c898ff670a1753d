/*
 * Checks two entities. A posted message's data array must deserialize into CartInfo objects with
 * their amounts, match sequences, team names and bet types. PageSetting's Temp fields must reach
 * its real properties only when CommitEdit ends an edit begun by StartEdit.
 */
using System.Text.Json;
using Dorrovia;
using Dorrovia.Entities;
using Xunit;

namespace Dorrovia.Tests;

public class EntitiesTests
{
    [Fact]
    public void PostedMessageGivesTheCartsThatTicketPrintReads()
    {
        const string message = """
            {"data":[{"checked":true,"purchase_amt":12300,"matches":[
                {"match_seq":1234,"home_name":"서울FC","bet_type":"win"},
                {"match_seq":56,"home_name":"부산","bet_type":"draw"},
                {"match_seq":7,"home_name":"대구","bet_type":"lose"}]},
             {"purchase_amt":5000}]}
            """;

        // The same steps as WebViewWindow.PrintCarts.
        var json = JsonDocument.Parse(message).RootElement;
        Assert.True(json.TryGetProperty("data", out var dataJson));
        // Deserialize gets no options, so the snake_case keys and the bet_type strings map only
        // through CartInfo's own declarations.
        var carts = JsonSerializer.Deserialize<List<CartInfo>>(dataJson.ToString());

        Assert.NotNull(carts);
        Assert.Equal(2, carts.Count);
        Assert.Equal(12300m, carts[0].PurchaseAmt);
        Assert.Equal([1234, 56, 7], carts[0].Matches.Select(m => m.MatchSeq));
        Assert.Equal([BetType.Win, BetType.Draw, BetType.Lose], carts[0].Matches.Select(m => m.BetType));
        Assert.Equal("서울FC", carts[0].Matches[0].HomeName);
        // The second cart has no matches key, and Assert.Empty fails on null, so Matches defaults
        // to an empty collection.
        Assert.Empty(carts[1].Matches);
    }

    [Fact]
    public void PageSettingChangesOnlyOnCommitEdit()
    {
        var page = new PageSetting { Name = "A", LeftMargin = 1, TopMargin = 2 };

        page.StartEdit();
        page.TempName = "B";
        page.TempLeftMargin = 3;
        page.TempOrientation = PageOrientation.세로;
        Assert.Equal("A", page.Name);
        page.CommitEdit();
        Assert.Equal(("B", 3d, PageOrientation.세로, false), (page.Name, page.LeftMargin, page.Orientation, page.IsEditing));

        page.StartEdit();
        page.TempTopMargin = 9;
        page.CancelEdit();
        Assert.Equal(2, page.TopMargin);
        // CancelEdit also resets the buffer to the committed 2, rather than only skipping the
        // write.
        Assert.Equal(2, page.TempTopMargin);

        // With no edit in progress a stale buffer is not written back.
        page.TempName = "C";
        page.CommitEdit();
        Assert.Equal("B", page.Name);
    }
}
