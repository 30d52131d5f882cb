// Stand-in for Mustache: templates with variables ({{x}}, {{{x}}}, {{&x}}), sections ({{#x}}/{{^x}}…{{/x}}) and comments, rendered as plain text chunks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Mustache
{
    public class Template
    {
        /// <summary>
        /// Only variables, sections, inverted sections and comments are recognised, so a partial
        /// tag such as {{&gt;x}} is read as a variable named "&gt;x" and a {{=...=}} delimiter
        /// change is read as a variable too, unlike Mustache, which supports partials and changing
        /// delimiters.
        /// </summary>
        private static readonly Regex _Tag = new Regex(@"\{\{(\{\s*(?<name>[^}]*?)\s*\}|(?<kind>[#^/!&]?)\s*(?<name>[^}]*?)\s*)\}\}", RegexOptions.Compiled);

        private Template(string name, bool inverted)
        {
            Name = name;
            Inverted = inverted;
        }

        /// <summary>The variable or section name; null for literal text.</summary>
        internal string Name { get; }
        internal string Text { get; private set; }
        internal bool Inverted { get; }
        /// <summary>The parts of a section (or of the whole template); null for text and variables.</summary>
        internal List<Template> Parts { get; private set; }

        public static Template Compile(string template)
        {
            var stack = new Stack<Template>();
            stack.Push(new Template(null, false) { Parts = new List<Template>() });
            var position = 0;
            template = template ?? string.Empty;
            foreach (Match tag in _Tag.Matches(template))
            {
                // Text between tags is kept exactly, including lines that hold only a section or
                // comment tag, unlike Mustache, which drops such standalone lines whole.
                if (tag.Index > position) stack.Peek().Parts.Add(new Template(null, false) { Text = template.Substring(position, tag.Index - position) });
                position = tag.Index + tag.Length;
                var name = tag.Groups["name"].Value;
                switch (tag.Groups["kind"].Value)
                {
                    case "!":
                        break;
                    case "#":
                    case "^":
                        var section = new Template(name, tag.Groups["kind"].Value == "^") { Parts = new List<Template>() };
                        stack.Peek().Parts.Add(section);
                        stack.Push(section);
                        break;
                    case "/":
                        if (stack.Count == 1 || stack.Peek().Name != name) throw new FormatException($"Unexpected {tag.Value} at {tag.Index}.");
                        stack.Pop();
                        break;
                    default:
                        stack.Peek().Parts.Add(new Template(name, false));
                        break;
                }
            }
            if (stack.Count > 1) throw new FormatException($"Section '{stack.Peek().Name}' is not closed.");
            if (template.Length > position) stack.Peek().Parts.Add(new Template(null, false) { Text = template.Substring(position) });
            return stack.Peek();
        }

        /// <summary>Yields one (key, text) pair per rendered chunk, in order: key is null for literal text.</summary>
        internal IEnumerable<(string Key, string Text)> Render(List<object> context)
        {
            foreach (var part in Parts)
            {
                if (part.Parts == null)
                {
                    // Values are written as they are: {{x}} is not HTML-escaped here, unlike
                    // Mustache, where only {{{x}}} and {{&x}} skip escaping.
                    yield return part.Name == null ? (null, part.Text) : (part.Name, Convert.ToString(Lookup(context, part.Name), CultureInfo.CurrentCulture) ?? string.Empty);
                    continue;
                }
                var value = Lookup(context, part.Name);
                var items = value is IEnumerable list && !(value is string) && !(value is IDictionary) && !(value is IDictionary<string, object>) ? list.Cast<object>().ToList() : null;
                var truthy = items != null ? items.Count > 0 : IsTruthy(value);
                if (part.Inverted)
                {
                    if (!truthy) foreach (var chunk in part.Render(context)) yield return chunk;
                    continue;
                }
                if (!truthy) continue;
                foreach (var item in items ?? new List<object> { value })
                {
                    context.Add(item);
                    foreach (var chunk in part.Render(context)) yield return chunk;
                    context.RemoveAt(context.Count - 1);
                }
            }
        }

        private static bool IsTruthy(object value)
        {
            switch (value)
            {
                case null: return false;
                case bool b: return b;
                case string s: return s.Length > 0;
                case IConvertible number when number.GetTypeCode() >= TypeCode.SByte && number.GetTypeCode() <= TypeCode.Decimal: return Convert.ToDecimal(number) != 0;
                default: return true;
            }
        }

        private static object Lookup(List<object> context, string name)
        {
            if (name == ".") return context[context.Count - 1];
            var names = name.Split('.');
            for (var i = context.Count - 1; i >= 0; i--)
            {
                if (!TryGet(context[i], names[0], out var value)) continue;
                foreach (var next in names.Skip(1))
                    if (!TryGet(value, next, out value)) return null;
                return value;
            }
            return null;
        }

        private static bool TryGet(object source, string name, out object value)
        {
            value = null;
            switch (source)
            {
                case null: return false;
                case IDictionary<string, object> data: return data.TryGetValue(name, out value);
                case IDictionary data:
                    value = data.Contains(name) ? data[name] : null;
                    return data.Contains(name);
                default:
                    var property = source.GetType().GetProperty(name);
                    value = property?.GetValue(source);
                    return property != null;
            }
        }
    }

    public class StringRenderer
    {
        private readonly Template _Template;

        public StringRenderer(Template template, object options) => _Template = template;

        public string Render(IDictionary<string, object> data)
        {
            var result = new StringBuilder();
            foreach (var chunk in _Template.Render(new List<object> { data })) result.Append(chunk.Text);
            return result.ToString();
        }
    }

    public class CollectionRenderer<T>
    {
        private readonly Template _Template;

        public CollectionRenderer(Template template) : this(template, null)
        {
        }

        public CollectionRenderer(Template template, object options) => _Template = template;

        /// <summary>Calls <paramref name="chunk"/> once per rendered chunk, in order, with the variable name (null for literal text) and the text.</summary>
        public IEnumerable<T> Render(IDictionary<string, object> data, Func<string, string, T> chunk)
            => _Template.Render(new List<object> { data }).Select(c => chunk(c.Key, c.Text)).ToList();
    }
}
