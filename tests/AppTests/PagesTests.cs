using Xunit;

namespace AppTests
{
    /// <summary>
    /// The licence agreement, a stop's web page, its map and its order's document.
    /// </summary>
    public class PagesTests
    {
        [Fact]
        public void TheLicenceAgreementOpensAtStartAndDisagreeLeadsToLogin()
        {
            using (AppHost app = new AppHost())
            {
                string screen = app.WaitFor("button: Disagree");
                Assert.Contains("=== EulaUI", screen);
                Assert.Contains("web page: https://portal.example/lorraLorEULA.htm", screen);
                app.Send("tap " + app.Number("button: Disagree"));
                app.WaitFor("=== LoginUI");
            }
        }
    }
}
