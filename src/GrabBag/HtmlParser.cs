namespace ALDARO.GrabBag
{
    /// <summary>
    /// Holds the HTML text an ad provider fetched, for its ProcessHTML override to read.
    /// </summary>
    public class HtmlParser
    {
        public string Html { get; private set; }

        public HtmlParser(string html)
        {
            Html = html;
        }
    }
}
