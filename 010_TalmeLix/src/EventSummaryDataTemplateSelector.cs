/*
 * Picks a list-cell template for activity items: an EventSummary whose code is docupl gets
 * DocumentTemplate, shpnewcmt gets CommentTemplate, and anything else, including items that aren't
 * ActivityItem<EventSummary>, gets DefaultTemplate. The three templates are assigned from outside
 * through properties.
 */
using Api.MISADEX.Sdk.Models.Shipments;
using Xamarin.Forms;

namespace TalmeLix
{
    public class EventSummaryDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate CommentTemplate { get; set; }
        public DataTemplate DocumentTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is ActivityItem<EventSummary> e)
                return SelectTemplate(e.Item.Code);

            return DefaultTemplate;
        }

        DataTemplate SelectTemplate(EventTypeCode code)
        {
            switch (code)
            {
                case EventTypeCode.docupl:
                    return DocumentTemplate;
                case EventTypeCode.shpnewcmt:
                    return CommentTemplate;
            }

            return DefaultTemplate;
        }
    }
}
