/*
 * Checks the form's state right after start, before any folder is set: the title's version, the
 * empty page, Connect and Set folder enabled, the listed ribbon items disabled, and the device
 * load and save buttons off.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using Xunit;

namespace MelviRex.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsVersionEmptyPageAndWaitingItems()
        {
            using var host = new FormHost();
            host.Ui(() =>
            {
                var version = typeof(FormRcs).Assembly.GetName().Version;
                Assert.EndsWith($" v{version.Major}.{version.Minor}.{version.Build}.{version.MinorRevision}", host.Form.Text);
                Assert.Same(host.Get<NavigationPage>("navPageEmpty"), host.Get<NavigationFrame>("navFrame").SelectedPage);
                Assert.True(host.Get<BarButtonItem>("rbbConnect").Enabled);
                Assert.True(host.Get<BarButtonItem>("rbbSetFolder").Enabled);
                foreach (var name in new[] { "rbbOperation", "rbbOperationEvent", "rbbJobMgr", "rbbSetting" })
                    Assert.False(host.Get<BarButtonItem>(name).Enabled, name);
                Assert.False(host.Get<SimpleButton>("btSetLoadDevice").Enabled);
                Assert.False(host.Get<SimpleButton>("btSetSaveDevice").Enabled);
            });
        }
    }
}
