/*
 * Checks that a server added through HostServers ends up exactly once in the server list the quote
 * client reads, after the existing first entry, and restores the server file afterwards.
 */
using System.IO;
using System.Linq;
using Alnonex.Service.H5Sdk;
using COM.Model;
using Privirio.SpotSale.Main;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>The market-data server list: a line added from the terminal's server dialog joins the list the quote client reads.</summary>
    [Collection("quote")]
    public class QuoteServerListTests
    {
        [Fact]
        public void AddedServerJoinsTheListTheQuoteClientReadsOnce()
        {
            string file = Path.Combine(System.AppContext.BaseDirectory, PrivirioConfig.H5ServerPath);
            // The file's text is kept so that the finally block can write it back, because the
            // other tests in the "quote" collection read the same file.
            string saved = File.ReadAllText(file);
            try
            {
                var server = new H5Endpoint { Name = "备用", Address = "localhost", Port = 9302 };
                HostServers.Add(server);
                // The same endpoint is added twice, so the Assert.Single below fails if the
                // duplicate is stored again.
                HostServers.Add(server);

                H5Session session = H5SdkConfigManager.GetH5Server().Single();
                Assert.Single(session.Services, s => s.Name == "备用" && s.Ip == "localhost" && s.Port == 9302);
                // The first service keeps its existing name, so the added line goes after the
                // existing entries and does not replace the first one.
                Assert.Equal("主站", session.Services[0].Name);
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }
    }
}
