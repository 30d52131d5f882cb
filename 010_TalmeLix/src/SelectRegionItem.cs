/*
 * Builds a checkable list entry from a culture. It uses the culture name as key and the English
 * name as display value, and derives the two-letter region code.
 */
using System;
using System.Globalization;
using Xam.MVVM;

namespace TalmeLix
{
    public class SelectRegionItem : CheckableItem<CultureInfo, String>
    {
        private string _EnglishName;
        private string _NativeName;

        public SelectRegionItem(CultureInfo item, string englishName = null, string nativeName = null) 
            : base(item)
        {
            Key = item.Name;
            // Overrides replace the culture's names, and Value copies EnglishName after the
            // override is applied.
            EnglishName = englishName ?? item.EnglishName;
            NativeName = nativeName ?? item.NativeName;
            Value = EnglishName;
            // Needs a specific culture such as "en-US", which gives "US"; RegionInfo rejects
            // neutral culture names.
            RegionName = new RegionInfo(item.Name).TwoLetterISORegionName;
        }
        /// <summary>
        /// The two letter ISO region name
        /// </summary>
        public string RegionName { get; private set;}

        public string EnglishName
        {
            get { return _EnglishName; }
            set { SetProperty(ref _EnglishName, value); }
        }
        public string NativeName
        { 
            get { return _NativeName; }
            set { SetProperty(ref _NativeName, value); }
        }
    }
}
