// Stand-in for Android.Content, Android.Content.Res and Android.Content.PM of Mono.Android: contexts, intents, resources and the package manager, recording what is started.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        static readonly Res.Resources resources = new Res.Resources();
        static readonly PM.PackageManager packageManager = new PM.PackageManager();

        public virtual Res.Resources Resources => resources;
        /// <summary>
        /// The package name is fixed here, whereas on Android it is the installed app's own package
        /// name.
        /// </summary>
        public virtual string PackageName => "com.selrevel.TalmeLix";
        public virtual PM.PackageManager PackageManager => packageManager;
        public virtual Java.IO.File FilesDir => new Java.IO.File(HostLog.DataFolder("files"));

        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            new Java.IO.File(HostLog.DataFolder("external", "Android", "data", PackageName, "files", type ?? ""));

        /// <summary>
        /// The intent is only logged and nothing is launched, whereas Android starts the matching
        /// activity and throws when none matches.
        /// </summary>
        public virtual void StartActivity(Intent intent) => HostLog.Write("startActivity " + intent);

        /// <summary>
        /// The override only goes to the log, and the new Context is plain with the shared
        /// resources, whereas on Android the returned context's resources reflect the given
        /// configuration.
        /// </summary>
        public virtual Context CreateConfigurationContext(Res.Configuration overrideConfiguration)
        {
            HostLog.Write("configurationContext locale=" + overrideConfiguration.Locale);
            return new Context();
        }
    }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000 }

    public enum DialogButtonType { Negative = -2, Positive = -1 }

    public interface IDialogInterface
    {
        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();

        public Intent(string action) { Action = action; }
        public string Action { get; }
        public string Type { get; private set; }
        public Net.Uri Data { get; private set; }
        public string DataString => Data?.ToString();
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent PutExtra(string name, OS.IParcelable value) => Put(name, value);
        public Intent PutExtra(string name, string value) => Put(name, value);
        Intent Put(string name, object value) { extras.RemoveAll(e => e.Key == name); extras.Add(new KeyValuePair<string, object>(name, value)); return this; }

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).Put(ExtraIntent, target).Put(ExtraTitle, title);

        public override string ToString() =>
            string.Join(" ", new[] { Action, Type == null ? null : "type=" + Type, Data == null ? null : "data=" + Data,
                Flags == 0 ? null : $"flags=0x{(int)Flags:x8}" }.Concat(extras.Select(e => $"{e.Key.Split('.').Last().ToLowerInvariant()}={(e.Value is Intent ? "{" + e.Value + "}" : e.Value)}")).Where(s => s != null));
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    /// <summary>The app's resources, looked up in its generated Resource class (a type named Resource with nested Id, Layout, ...).</summary>
    public class Resources : Java.Lang.Object
    {
        Type designer;

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>The app's assembly: the one of its first activity.</summary>
        internal static Assembly AppAssembly;

        Type Designer => designer ?? (designer = AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null));

        Type Nested(string defType) => Designer?.GetNestedType(defType == "dimen" ? "Dimension" : char.ToUpperInvariant(defType[0]) + defType.Substring(1));

        /// <summary>
        /// defPackage is ignored and only the app's generated Resource class is searched, whereas
        /// Android looks the name up in the given package.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) =>
            Nested(defType)?.GetField(name, BindingFlags.Public | BindingFlags.Static) is FieldInfo f ? (int)f.GetValue(null) : 0;

        internal string GetResourceEntryName(int id, string defType) =>
            Nested(defType)?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;

        /// <summary>A resource file of the app (Resources/drawable/name.png, Resources/layout/name.xml) beside the program, or null.</summary>
        internal string GetResourceFile(int id, string defType, string extension)
        {
            var name = id == 0 ? null : GetResourceEntryName(id, defType);
            var path = name == null ? null : System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", defType, name + extension);
            return path != null && System.IO.File.Exists(path) ? path : null;
        }
    }
}

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The store the app was installed from (null: side-loaded), as a run sets it.</summary>
        public static string Installer { get; set; }

        /// <summary>
        /// packageName only goes into the log, so every package gets the same value, whereas
        /// Android looks up the named package and throws if it is not installed.
        /// </summary>
        public string GetInstallerPackageName(string packageName)
        {
            HostLog.Write($"installer {packageName}={Installer ?? "null"}");
            return Installer;
        }
    }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }
}
