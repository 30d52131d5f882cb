using System.Windows.Input;
using Xamarin.Forms;

namespace TalmeLix
{
	/// <summary>
	/// Activity item.
	/// </summary>
	public class ActivityItem<TItem> where TItem : class
	{
		readonly TItem _Item;

		public ActivityItem(TItem item, System.Func<TItem, System.Threading.Tasks.Task> onOpenAttachmentAsync)
		{
			_Item = item;

			// The command ignores its execute parameter and always passes the wrapped item to the
			// callback.
			OpenAttachment = new Command<TItem>(async (TItem value) => {
				await onOpenAttachmentAsync(item);
			});
		}

		/// <summary>
		/// Wrapper item.
		/// </summary>
		/// <value>The item.</value>
		public TItem Item { get { return _Item; } }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is the first activity item.
		/// </summary>
		/// <value><c>true</c> if this instance is first; otherwise, <c>false</c>.</value>
		public bool IsFirst { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is the last activity item.
		/// </summary>
		/// <value><c>true</c> if this instance is last; otherwise, <c>false</c>.</value>
		public bool IsLast { get; set; }

		public ICommand OpenAttachment { get; private set; }
	}
}
