using System.Data;
using System.Reflection;
using COM.Model;
using DataBaseOperate;
using Privirio.Continuous.Main;
using Xunit;

namespace Privirio.Tests
{
    /// <summary>Continuous panel (012): the plug-ins' menus as the panel loads them; the cancel list's answers.</summary>
    [Collection("session")]
    public class ContinuousMainTests
    {
        /// <summary>Each of the panel's page buttons finds one page among the five plug-ins' menu strings, read as InitMenu reads them.</summary>
        [Fact]
        public void PluginMenusGiveEachMenuButtonItsPage()
        {
            var listPath = new List<string>();
            foreach (string plugin in new[] { "Privirio.SpotSale.Pickup", "Privirio.Continuous.RushToBuy", "Privirio.Continuous.DealerApply", "Privirio.Continuous.Revoke", "Privirio.Continuous.Query" })
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, plugin + ".dll"));
                MethodInfo info = assembly.GetType(plugin + ".PPage").GetMethod("GetMenuString");
                object o = assembly.CreateInstance(plugin + ".PPage");
                listPath.Add((string)info.Invoke(o, BindingFlags.Default | BindingFlags.Static, null, null, null));
            }

            List<string> entries = PluginMenu.Entries(listPath).ToList();
            ILookup<string, string> byKey = entries.ToLookup(PluginMenu.Key);
            foreach (string key in new[] { CONSTANT.MENU_TRADE_NAME, CONSTANT.MENU_KEY_REVOKE, CONSTANT.MENU_KEY_ASSET, CONSTANT.MENU_KEY_HOLD, CONSTANT.MENU_KEY_ORDER,
                CONSTANT.MENU_KEY_DEAL, CONSTANT.MENU_KEY_DETAILCHNAGE, CONSTANT.MENU_KEY_REVOKEBUY, CONSTANT.MENU_KEY_REVOKESELECT })
                Assert.Single(byKey[key]);
            Assert.All(entries, e =>
            {
                string[] fields = e.Split('|');
                Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, fields[0])), e);
                Assert.StartsWith(Path.GetFileNameWithoutExtension(fields[0]) + ".", fields[1]);
            });
            Assert.Equal("Privirio.Continuous.Revoke.PgRevoke", byKey[CONSTANT.MENU_KEY_REVOKEBUY].Single().Split('|')[1]);
            // an entry without a key keeps the given rule: the type name's second segment
            Assert.Equal("REVOKE", PluginMenu.Key("A.dll|A.REVOKE.PgX"));
        }

        /// <summary>Today's orders for the cancel list come back through the context that asked (the UI thread), where the list is replaced.</summary>
        [Fact]
        public void CancelListAnswersComeBackOnTheAskingContext()
        {
            var ui = new RecordingContext();
            var answered = new TaskCompletionSource<bool>();
            SynchronizationContext before = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                Assert.True(EntrustData.TS100221("", true, (m, t) => answered.TrySetResult(SynchronizationContext.Current == ui && t != null)));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(before);
            }
            Assert.True(answered.Task.Wait(5000));
            Assert.True(answered.Task.Result);
        }

        private class RecordingContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    SetSynchronizationContext(this);
                    d(state);
                });
            }
        }
    }
}
