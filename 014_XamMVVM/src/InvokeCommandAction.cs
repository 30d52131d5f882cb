/*
 * An action that hands an event's argument, converted or not, to a bound command and reports
 * whether the command was run.
 */
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Runs the command with the event args, or with what Converter makes of them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class InvokeCommandAction : BindableObject, IAction
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), default(ICommand));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(InvokeCommandAction), default(IValueConverter));

        public IValueConverter Converter
        {
            get { return (IValueConverter)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }

        public Task<bool> Execute(object sender, object parameter)
        {
            var command = Command;
            // The converter receives the raw argument with target type object, no converter
            // parameter and the current UI culture; its result is used both for the check and for
            // the run.
            var value = Converter == null ? parameter : Converter.Convert(parameter, typeof(object), null, CultureInfo.CurrentUICulture);
            // Returns false without running when no command is bound or CanExecute refuses the
            // value. Execute is not awaited, so true means the command was started, not that it
            // finished.
            if (command == null || !command.CanExecute(value)) return Task.FromResult(false);
            command.Execute(value);
            return Task.FromResult(true);
        }
    }
}
