/*
 * Describes one cart and its matches as JSON exchanged with the web page, and each
 * JsonPropertyName gives the snake_case key that System.Text.Json reads and writes.
 * WebViewWindow.PrintCarts deserializes a list of these from the page's "data" property and hands
 * it to TicketPrint for printing.
 */
using System.Text.Json.Serialization;

namespace Dorrovia.Entities
{
    public class CartInfo
    {
        /// <summary>
        /// JSON booleans and numbers map straight onto these properties, and a key absent from the
        /// payload leaves its property at the default, false or 0.
        /// </summary>
        [JsonPropertyName("checked")]
        public bool Checked { get; set; }

        [JsonPropertyName("purchase_amt")]
        public decimal PurchaseAmt { get; set; }

        [JsonPropertyName("folders")]
        public int Folders { get; set; }

        [JsonPropertyName("expected_allot")]
        public decimal ExpectedAllot { get; set; }

        /// <summary>
        /// Starts as an empty array, so a cart whose JSON has no "matches" key still gives an array
        /// to iterate; an explicit JSON null would still set it to null.
        /// </summary>
        [JsonPropertyName("matches")]
        public MatchInfo[] Matches { get; set; } = [];
    }

    /// <summary>
    /// One match line inside a cart; its string properties start empty, so keys absent from the
    /// payload leave empty strings rather than nulls.
    /// </summary>
    public class MatchInfo
    {
        [JsonPropertyName("match_seq")]
        public int MatchSeq { get; set; }

        [JsonPropertyName("match_type")]
        public string MatchType { get; set; } = "";

        [JsonPropertyName("item_code")]
        public string ItemCode { get; set; } = "";

        [JsonPropertyName("league_name")]
        public string LeagueName { get; set; } = "";

        [JsonPropertyName("home_name")]
        public string HomeName { get; set; } = "";

        [JsonPropertyName("away_name")]
        public string AwayName { get; set; } = "";

        [JsonPropertyName("handi")]
        public decimal Handi { get; set; }

        [JsonPropertyName("win_handi")]
        public decimal WinHandi { get; set; }

        [JsonPropertyName("win_allot")]
        public decimal WinAllot { get; set; }

        [JsonPropertyName("draw_allot")]
        public decimal DrawAllot { get; set; }

        [JsonPropertyName("lose_allot")]
        public decimal LoseAllot { get; set; }

        [JsonPropertyName("sgl")]
        public int Sgl { get; set; }

        [JsonPropertyName("group_code")]
        public string GroupCode { get; set; } = "";

        [JsonPropertyName("proto_status")]
        public int ProtoStatus { get; set; }

        [JsonPropertyName("buy_reject")]
        public int BuyReject { get; set; }

        // 마킹
        [JsonPropertyName("selected_win")]
        public bool SelectedWin { get; set; }

        [JsonPropertyName("selected_draw")]
        public bool SelectedDraw { get; set; }

        [JsonPropertyName("selected_lose")]
        public bool SelectedLose { get; set; }

        [JsonPropertyName("available_draw")]
        public bool AvailableDraw { get; set; }

        // 배팅
        [JsonPropertyName("bet_type"), JsonConverter(typeof(JsonStringEnumConverter))]
        public BetType BetType { get; set; }

        [JsonPropertyName("bet_allot")]
        public decimal BetAllot { get; set; }
    }
}
