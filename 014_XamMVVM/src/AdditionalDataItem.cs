/*
 * Pairs a data object, passed to the ShowMoreItem base, with a second, separately settable payload
 * and a status object made on first read. Setting the payload goes through SetProperty, and any
 * change inside the status is raised again as a change of AdditionalDataStatus, so bindings to
 * either refresh. The owner string given at construction goes to that status.
 */
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public class AdditionalDataItem<TData, TAdditionalData> : ShowMoreItem<TData>
        where TData : class
        where TAdditionalData : class, new()
    {
        private TAdditionalData _AdditionalData;
        private ViewModelStatus _AdditionalDataStatus;

        /// <summary>
        /// AdditionalData stays null here until it is set, despite the new() constraint on its
        /// type.
        /// </summary>
        public AdditionalDataItem(TData data, string owner = null) : base(data)
        {
            Owner = owner;
        }

        public AdditionalDataItem(TData data, TAdditionalData additionalData, string owner = null) : base(data)
        {
            Owner = owner;
            _AdditionalData = additionalData;
        }

        public TAdditionalData AdditionalData
        {
            get { return _AdditionalData; }
            set { SetProperty(ref _AdditionalData, value); }
        }
        public ViewModelStatus AdditionalDataStatus
        {
            get
            {
                // Made on first read with the stored Owner; the handler turns nested status
                // changes into one notification for this property.
                if (_AdditionalDataStatus == null)
                {
                    _AdditionalDataStatus = new ViewModelStatus(Owner);
                    _AdditionalDataStatus.PropertyChanged += (s, e) =>
                    {
                        OnPropertyChanged("AdditionalDataStatus");
                    };
                }
                return _AdditionalDataStatus;
            }
        }

        protected string Owner { get; private set; }
    }
}
