// Stand-in for the Java.* types of Mono.Android that TalmeLix.Droid calls (Object, ICharSequence, Locale, File).
using System.Globalization;

namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose() { Dispose(true); System.GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public interface ICharSequence { }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        static Locale defaultLocale = new Locale(CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
        /// <summary>
        /// Only a lowercased language is kept, whereas Java's Locale also holds a country and a
        /// variant.
        /// </summary>
        public Locale(string language) { Language = language.ToLowerInvariant(); }
        public string Language { get; }
        public static Locale Default
        {
            get => defaultLocale;
            set { defaultLocale = value; Android.Runtime.HostLog.Write($"locale default={value}"); }
        }
        public override string ToString() => Language;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
        public override string ToString() => AbsolutePath;
    }
}
