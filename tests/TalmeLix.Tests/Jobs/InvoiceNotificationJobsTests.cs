// Jobs 28-34: invoices and notifications, through the app as MainActivity starts it.
using System;
using System.Linq;
using System.Threading.Tasks;
using Api.MISADEX.Sdk.Models.Invoices;
using TalmeLix.Resources;
using TalmeLix.View;
using TalmeLix.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace TalmeLix.Tests.Jobs
{
    public class InvoiceNotificationJobsTests
    {
        [Fact]
        public async Task Job28_InvoicesTabGroupsByStatusWithRowsAndSearchesByNumber()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await TabAsync<InvoiceListViewModel>(app, 1);
            await Loaded(app, list);

            Assert.Equal("Overdue 2|Open 3|Paid 2|Processing 1", Groups(app, list));
            var first = app.Main(() => list.Items[0][0]);
            var row = Shown(app, new InvoiceListViewCell(), first);
            Assert.Equal("INV-24001", row["InvoiceNumber"]);
            Assert.Contains(first.PaymentDueDate.Value.ToString("d"), row["InvoiceDate"]);
            Assert.Contains("1,850.00", row["InvoiceTotalAmount"]);

            app.Main(() => list.FilterReference = "INV-24002, INV-24005");
            app.Run(list.Search);
            await Loaded(app, list);
            Assert.Equal("Overdue 1|Open 1", Groups(app, list));

            app.Main(() => list.FilterReference = "INV-99999");
            app.Run(list.Search);
            await Loaded(app, list);
            Assert.True(app.Main(() => list.Status.HasNoData && list.Items.Sum(g => g.Count) == 0));
        }

        [Fact]
        public async Task Job29_InvoiceFilterAndEachSortReloadTheListAndTheButtonCountsTheFilters()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await TabAsync<InvoiceListViewModel>(app, 1);
            await Loaded(app, list);

            app.Run(list.ChangeFilters);
            var filter = await app.ViewModelAsync<InvoiceFilterViewModel>();
            await app.WaitForAsync(() => filter.Status.IsLoaded && filter.Currencies.Count == 3, "the currencies");
            app.Run(filter.SelectInvoiceDate, "Invoice date");
            var dates = await app.ViewModelAsync<DateFilterViewModel>();
            app.Run(dates.Presets[3].ToggleChecked);
            app.Run(dates.Apply);
            await app.WaitForAsync(() => app.Top.BindingContext == filter && filter.InvoiceDate.Start == DateTime.Today.AddDays(-59), "the invoice date");
            app.Run(filter.SelectDueDate, "Due date");
            dates = await app.ViewModelAsync<DateFilterViewModel>();
            Android.App.Dialog.Answers.Enqueue(DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd"));
            app.Run(dates.SelectStartDate);
            await app.WaitForAsync(() => dates.StartDate == DateTime.Today.AddDays(-10), "the picked start date");
            Android.App.Dialog.Answers.Enqueue(DateTime.Today.ToString("yyyy-MM-dd"));
            app.Run(dates.SelectEndDate);
            await app.WaitForAsync(() => dates.EndDate == DateTime.Today, "the picked end date");
            app.Run(dates.Apply);
            await app.WaitForAsync(() => app.Top.BindingContext == filter && filter.DueDate.End == DateTime.Today, "the due date");
            app.Run(filter.ToggleIsStatusOverdue);
            app.Run(filter.Currencies.First(c => c.Key == "EUR").ToggleChecked);
            app.Run(filter.Apply);
            await Reloaded(app, list);
            Assert.Equal(4, list.FilterCount);
            Assert.Equal("INV-24001", Numbers(app, list));

            app.Run(list.ChangeFilters);
            filter = await app.ViewModelAsync<InvoiceFilterViewModel>();
            await app.WaitForAsync(() => filter.Status.IsLoaded && filter.Currencies.Count == 3, "the currencies");
            Assert.True(filter.IsStatusOverdue && !filter.IsStatusOpen && filter.Currencies.Single(c => c.IsChecked).Key == "EUR");
            app.Run(filter.Clear);
            app.Run(filter.Apply);
            await Reloaded(app, list);
            Assert.Equal(0, list.FilterCount);
            Assert.Equal(8, app.Main(() => list.Items.Sum(g => g.Count)));

            // Each sort choice, descending: groups stay by status (reversed when sorting by status), rows follow the choice.
            var keys = new Func<InvoiceSummary, IComparable>[] { i => (int)i.Status, i => i.Number, i => i.Date, i => i.PaymentDueDate, i => i.TotalAmount, i => i.OpenAmount, i => i.CurrencyCode };
            for (var choice = 0; choice < keys.Length; choice++)
            {
                app.Run(list.ChangeSorting);
                var sort = await app.ViewModelAsync<InvoiceSortViewModel>();
                app.Run(sort.Criteria[choice].ToggleChecked);
                app.Run(sort.SetDescending);
                app.Run(sort.Apply);
                await Reloaded(app, list);
                var groups = app.Main(() => list.Items.Select(g => g.ToList()).ToList());
                var order = choice == 0 ? groups.SelectMany(g => g).ToList() : groups.Select(g => g.First()).ToList();
                Assert.Equal(order.Select(i => (int)i.Status).OrderBy(s => choice == 0 ? -s : s), order.Select(i => (int)i.Status));
                foreach (var g in groups)
                    Assert.Equal(g.Select(keys[choice]).OrderByDescending(k => k), g.Select(keys[choice]));
            }
        }

        [Fact]
        public async Task Job30_InvoiceDetailShowsItsLinesACreditNoteAsOneAndAnUnknownIdItsError()
        {
            using var app = await AppSession.StartAsync(AppSession.Customer);
            var list = await TabAsync<InvoiceListViewModel>(app, 1);
            await Loaded(app, list);

            foreach (var (number, total, lines) in new[] { ("INV-24001", "1,850.00", AppResources.label_invoice_lines_invoice), ("INV-24004", "-250.00", AppResources.label_invoice_lines_creditnote) })
            {
                app.Run(list.ListViewItemTapped, app.Main(() => list.Items.SelectMany(g => g).Single(i => i.Number == number)));
                var detail = await app.ViewModelAsync<InvoiceDetailViewModel>();
                await app.WaitForAsync(() => detail.Status.IsLoaded && detail.Items.Count == 2, "the invoice lines");
                var shown = Texts(app, app.Top);
                Assert.Contains(total, shown["TotalAmount"]);
                Assert.Contains(lines, shown.Values);
                Assert.Equal(number, detail.Invoice.Number);
                app.Run(detail.Items[0].ToggleShowMore);
                Assert.True(detail.Items[0].ShowMore);
                app.Activity.PerformBackPressed();
                await app.WaitForAsync(() => app.Top is MainPage, "the invoices tab");
            }

            app.Activity.PerformNewIntent(new Android.Content.Intent(Android.Content.Intent.ActionView).SetData(Android.Net.Uri.Parse("https://my.freight-portal.example/invoices/424242")));
            var unknown = await app.ViewModelAsync<InvoiceDetailViewModel>();
            Assert.Equal(AppResources.label_error_invoicelines_invoice, await StatusMessage(app, app.Top));
            Assert.False(unknown.Status.IsSuccess);
        }

        static async Task<T> TabAsync<T>(AppSession app, int index) where T : class
        {
            app.Main(() => { var tabs = (MainPage)app.Top; tabs.CurrentPage = tabs.Children[index]; });
            return await app.WaitForAsync(() => ((MainPage)app.Top).CurrentPage.BindingContext as T, typeof(T).Name);
        }

        static async Task Reloaded(AppSession app, InvoiceListViewModel list)
        {
            await app.WaitForAsync(() => app.Top is MainPage, "the invoices tab");
            await Loaded(app, list);
        }

        static string Numbers(AppSession app, InvoiceListViewModel list) => app.Main(() => string.Join(",", list.Items.SelectMany(g => g).Select(i => i.Number)));

        static Task Loaded(AppSession app, global::Xam.MVVM.BaseViewModel vm) => app.WaitForAsync(() => vm.Status.IsLoaded && !vm.IsBusy, vm.GetType().Name + " loaded");

        static string Groups(AppSession app, InvoiceListViewModel list)
            => app.Main(() => string.Join("|", list.Items.Select(g => $"{new InvoiceStatusInfo2StringConverter().Convert(g.Key.Status, typeof(string), null, null)} {g.Key.Count}")));

        /// <summary>The texts a row shows for an item.</summary>
        static System.Collections.Generic.Dictionary<string, string> Shown(AppSession app, ViewCell cell, object item)
        {
            app.Main(() => cell.BindingContext = item);
            return Texts(app, cell.View);
        }

        static System.Collections.Generic.Dictionary<string, string> Texts(AppSession app, Element root) => app.Main(()
            => Descendants(root).OfType<Label>().Select((l, n) => (Key: l.AutomationId ?? "#" + n, Text: l.Text ?? l.FormattedText?.ToString()))
                .GroupBy(l => l.Key).ToDictionary(g => g.Key, g => g.First().Text));

        /// <summary>The first message a status view shows on the page (error, no data, no results).</summary>
        static Task<string> StatusMessage(AppSession app, Element root) => app.WaitForAsync(() => Descendants(root).OfType<ViewModelStatusView>()
            .Where(v => v.FindByName<StackLayout>("MessageLayout").IsVisible).Select(v => v.FindByName<Label>("PrimaryMessage").Text).FirstOrDefault(), "a status message");

        static System.Collections.Generic.IEnumerable<Element> Descendants(Element e)
            => new[] { e }.Concat(((IElementController)e).LogicalChildren.Concat(e is ListView l ? new[] { ((IListViewController)l).HeaderElement, ((IListViewController)l).FooterElement } : new Element[0])
                .Where(c => c != null).SelectMany(Descendants));
    }
}
