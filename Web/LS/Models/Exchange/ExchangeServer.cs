namespace LS.Models.Exchange
{
    /// <summary>An asset scanned as an Exchange server (tblExchangeServer).</summary>
    public class ExchangeServer
    {
        public int AssetId { get; set; }
        public string Name { get; set; }
    }
}
