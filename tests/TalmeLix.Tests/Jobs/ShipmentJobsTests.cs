// Jobs 12-19: the shipments tab, its filter and sort, favourites, the detail, sharing, the timeline, the map and leg info.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalmeLix.Resources;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace TalmeLix.Tests.Jobs
{
    public class ShipmentJobsTests
    {
        [Fact]
        public async Task Job12_ShipmentsArePagedSearchedAndRefreshed()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await ShipmentsAsync(app);
            var page = app.Main(() => ((TabbedPage)app.Top).Children[0]);
            var endOfList = app.Main(() => All(page).OfType<ShipmentListView>().Single().FindByName<Label>("EndReachedLabel"));
            Assert.Equal((15, false), app.Main(() => (list.Items.Count, endOfList.IsVisible)));

            // A row above the last ones loads nothing; the last row loads the next (and last) page.
            app.Run(list.ListViewItemAppearing, app.Main(() => list.Items[5]));
            app.Run(list.ListViewItemAppearing, app.Main(() => list.Items[14]));
            await app.WaitForAsync(() => list.Items.Count == 18 && endOfList.IsVisible, "the second page and the end of the list");
            Assert.Equal(Res("label_end_of_list"), app.Main(() => endOfList.Text));

            await SearchAsync(app, list, "TLX-1003");
            Assert.Equal(new[] { "TLX-1003" }, app.Main(() => list.Items.Select(i => i.Item.References.First().Reference)));
            await SearchAsync(app, list, "TLX-1003, PO-45005");
            Assert.Equal(new[] { "TLX-1003", "TLX-1005" }, app.Main(() => list.Items.Select(i => i.Item.References.First().Reference).OrderBy(r => r)));
            await SearchAsync(app, list, "NO-SUCH-REF");
            var message = app.Main(() => All(page).OfType<ViewModelStatusView>().First().FindByName<Label>("PrimaryMessage"));
            await app.WaitForAsync(() => message.Text == Res("label_no_searchresults"), "the no-results state");

            // Pull to refresh after clearing the search starts again from the first page.
            app.Run(list.ClearFilterReference);
            await app.WaitForAsync(() => list.Items.Count == 15 && !list.IsBusy, "the list without the search");
            app.Run(list.ListViewItemAppearing, app.Main(() => list.Items[14]));
            await app.WaitForAsync(() => list.Items.Count == 18, "the second page");
            app.Run(list.Refresh);
            await app.WaitForAsync(() => list.Items.Count == 15 && !list.IsRefreshing && list.Status.IsLoaded, "the refreshed first page");
        }

        static async Task<ShipmentListViewModel> ShipmentsAsync(AppSession app)
        {
            var list = app.Main(() => (ShipmentListViewModel)((TabbedPage)app.Top).Children[0].BindingContext);
            await app.WaitForAsync(() => list.Status.IsLoaded && !list.IsBusy, "the shipments");
            return list;
        }

        static async Task SearchAsync(AppSession app, ShipmentListViewModel list, string text)
        {
            app.Main(() => list.FilterReference = text);
            app.Run(list.Search);
            await app.WaitForAsync(() => list.Status.IsLoaded && !list.IsBusy, "the search for " + text);
        }

        static string Res(string key) => AppResources.ResourceManager.GetString(key, AppResources.Culture);

        static IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));
    }
}
