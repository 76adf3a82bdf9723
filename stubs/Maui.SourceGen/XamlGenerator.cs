// Stands in for MAUI's XAML source generator (XamlG): from each .xaml with x:Class it emits the partial class with the
// root's base type, a field per x:Name and an InitializeComponent() that creates the named elements and hooks events.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;

namespace Maui.SourceGen
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string MauiNs = "http://schemas.microsoft.com/dotnet/2021/maui";
        const string ToolkitNs = "http://schemas.microsoft.com/dotnet/2022/maui/toolkit";
        static readonly XNamespace[] XNs = { "http://schemas.microsoft.com/winfx/2009/xaml", "http://schemas.microsoft.com/winfx/2006/xaml" };
        static readonly string[] MauiClr = { "Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes" };
        static readonly string[] ToolkitClr = { "CommunityToolkit.Maui.Behaviors", "CommunityToolkit.Maui.Views", "CommunityToolkit.Maui.Converters", "CommunityToolkit.Maui.Layouts" };
        static readonly DiagnosticDescriptor ParseFailed = new DiagnosticDescriptor("MVXAML001", "XAML file not read",
            "{0}: {1}; no code is generated for it", "XamlG", DiagnosticSeverity.Warning, true);

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => (t.Path, Text: t.GetText(ct)?.ToString()))
                .Collect();
            context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (spc, p) => Execute(spc, p.Left, p.Right));
        }

        static void Execute(SourceProductionContext spc, ImmutableArray<(string Path, string Text)> files, Compilation compilation)
        {
            var done = new HashSet<string>(StringComparer.OrdinalIgnoreCase); // hint names ignore case
            foreach (var (path, text) in files.OrderBy(f => f.Path, StringComparer.Ordinal))
            {
                spc.CancellationToken.ThrowIfCancellationRequested();
                XElement root;
                try
                {
                    root = XDocument.Parse(text ?? "", LoadOptions.None).Root;
                }
                catch (XmlException ex)
                {
                    var pos = new LinePosition(Math.Max(0, ex.LineNumber - 1), Math.Max(0, ex.LinePosition - 1));
                    spc.ReportDiagnostic(Diagnostic.Create(ParseFailed, Location.Create(path, default, new LinePositionSpan(pos, pos)), path, ex.Message));
                    continue;
                }
                var cls = root == null ? null : XAttr(root, "Class");
                if (string.IsNullOrWhiteSpace(cls) || !done.Add(cls = cls.Trim()))
                {
                    continue;
                }
                string source = null;
                try
                {
                    source = Emit(root, cls, compilation);
                }
                catch (Exception ex) when (!(ex is OperationCanceledException))
                {
                    source = null;
                }
                if (source != null)
                {
                    spc.AddSource(cls + ".xaml.g.cs", SourceText.From(source, Encoding.UTF8));
                }
            }
        }

        static string Emit(XElement root, string cls, Compilation c)
        {
            var dot = cls.LastIndexOf('.');
            var ns = dot < 0 ? null : cls.Substring(0, dot);
            var name = cls.Substring(dot + 1);
            if (!SyntaxFacts.IsValidIdentifier(name) || (ns != null && !ns.Split('.').All(SyntaxFacts.IsValidIdentifier)))
            {
                return null;
            }
            var self = c.GetTypeByMetadataName(cls);
            if (self != null && (self.TypeKind != TypeKind.Class || self.DeclaringSyntaxReferences.Any(r =>
                r.GetSyntax() is Microsoft.CodeAnalysis.CSharp.Syntax.TypeDeclarationSyntax d && !d.Modifiers.Any(SyntaxKind.PartialKeyword))))
            {
                return null;
            }
            var rootType = Resolve(root.Name, c);
            var baseOk = rootType != null && !rootType.IsSealed && !rootType.IsStatic && rootType.TypeKind == TypeKind.Class
                && (self?.BaseType == null || self.BaseType.SpecialType == SpecialType.System_Object || SymbolEqualityComparer.Default.Equals(self.BaseType, rootType));
            var thisChain = Chain(self).Concat(baseOk ? Chain(rootType) : Enumerable.Empty<ITypeSymbol>()).ToList();

            var members = new StringBuilder();
            var init = new StringBuilder();
            var names = new HashSet<string>();
            bool Free(string n) => SyntaxFacts.IsValidIdentifier(n) && n != name && (self == null || self.GetMembers(n).IsEmpty) && names.Add(n);

            var rootName = XAttr(root, "Name");
            if (rootName != null && Free(rootName))
            {
                members.Append($"        internal global::{Esc(cls)} {Id(rootName)} => this;\n");
            }
            Hook(root, "this", thisChain, self, c, init);
            var named = new List<XElement>();
            Walk(root, named);
            foreach (var e in named)
            {
                var n = XAttr(e, "Name");
                var t = Resolve(e.Name, c);
                if (t == null || !Free(n))
                {
                    continue;
                }
                var tn = t.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
                members.Append($"        internal {tn} {Id(n)};\n");
                if (!t.IsAbstract && !t.IsStatic && t.InstanceConstructors.Any(k => k.Parameters.All(p => p.IsOptional || p.IsParams) && c.IsSymbolAccessibleWithin(k, c.Assembly)))
                {
                    init.Append($"            {Id(n)} = new {tn}();\n");
                    if (self != null)
                    {
                        Hook(e, Id(n), Chain(t), self, c, init);
                    }
                }
            }
            Behaviors(root, thisChain, init);

            var sb = new StringBuilder("// <auto-generated/>\n// Maui.SourceGen: stand-in for MAUI's XAML source generator\n#nullable disable\n")
                .Append(ns == null ? "" : $"namespace {Esc(ns)}\n{{\n")
                .Append($"    partial class {Id(name)}{(baseOk ? " : " + rootType.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat) : "")}\n    {{\n")
                .Append(members);
            if (self == null || self.GetMembers("InitializeComponent").IsEmpty)
            {
                sb.Append(members.Length > 0 ? "\n" : "").Append("        private void InitializeComponent()\n        {\n").Append(init).Append("        }\n");
            }
            return sb.Append(ns == null ? "    }\n" : "    }\n}\n").ToString();
        }

        // named elements of the page's own name scope: templates have their own, so their content is skipped
        static void Walk(XElement e, List<XElement> named)
        {
            foreach (var child in e.Elements())
            {
                if (child.Name.LocalName == "DataTemplate" || child.Name.LocalName == "ControlTemplate")
                {
                    continue;
                }
                if (XAttr(child, "Name") != null)
                {
                    named.Add(child);
                }
                Walk(child, named);
            }
        }

        // Event="Handler" attributes whose event exists on the element's type and whose handler exists on the code-behind
        static void Hook(XElement e, string target, IEnumerable<ITypeSymbol> type, INamedTypeSymbol self, Compilation c, StringBuilder init)
        {
            foreach (var a in e.Attributes().Where(a => a.Name.Namespace == XNamespace.None))
            {
                var ev = FindEvent(type, a.Name.LocalName);
                var handler = a.Value.Trim();
                if (ev != null && SyntaxFacts.IsValidIdentifier(handler) && self != null && HasHandler(c, self, ev, handler))
                {
                    init.Append($"            {target}.{Id(ev.Name)} += {Id(handler)};\n");
                }
            }
        }

        // <Root.Behaviors><toolkit:EventToCommandBehavior EventName="E" Command="{Binding C}"/></Root.Behaviors>
        static void Behaviors(XElement root, List<ITypeSymbol> type, StringBuilder init)
        {
            if (!type.Any(t => !t.GetMembers("BindingContext").IsEmpty))
            {
                return;
            }
            var behaviors = root.Elements().Where(x => x.Name.LocalName == root.Name.LocalName + ".Behaviors").SelectMany(x => x.Elements());
            foreach (var b in behaviors.Where(x => x.Name.LocalName == "EventToCommandBehavior"))
            {
                var ev = FindEvent(type, ((string)b.Attribute("EventName") ?? "").Trim());
                var cmd = BindingPath((string)b.Attribute("Command"));
                if (ev == null || cmd == null || (ev.Type as INamedTypeSymbol)?.DelegateInvokeMethod?.Parameters.Length != 2)
                {
                    continue;
                }
                init.Append($"            this.{Id(ev.Name)} += (s, e) =>\n            {{\n                var ctx = this.BindingContext;\n")
                    .Append($"                if (ctx?.GetType().GetProperty(\"{cmd}\")?.GetValue(ctx) is global::System.Windows.Input.ICommand c && c.CanExecute(null))\n")
                    .Append("                {\n                    c.Execute(null);\n                }\n            };\n");
            }
        }

        static string BindingPath(string value)
        {
            var v = (value ?? "").Trim();
            if (!v.StartsWith("{Binding", StringComparison.Ordinal) || !v.EndsWith("}", StringComparison.Ordinal))
            {
                return null;
            }
            foreach (var part in v.Substring(8, v.Length - 9).Split(','))
            {
                var kv = part.Split('=');
                var path = kv.Length == 1 ? kv[0].Trim() : kv[0].Trim() == "Path" ? kv[1].Trim() : null;
                if (path != null)
                {
                    return SyntaxFacts.IsValidIdentifier(path) ? path : null;
                }
            }
            return null;
        }

        static INamedTypeSymbol Resolve(XName xname, Compilation c)
        {
            var x = xname.NamespaceName;
            var clr = x == MauiNs ? MauiClr : x == ToolkitNs ? ToolkitClr
                : x.StartsWith("clr-namespace:", StringComparison.Ordinal) ? new[] { x.Substring(14).Split(';')[0].Trim() }
                : x.StartsWith("using:", StringComparison.Ordinal) ? new[] { x.Substring(6).Split(';')[0].Trim() }
                : new string[0];
            foreach (var ns in clr)
            {
                var t = c.GetTypeByMetadataName(ns + "." + xname.LocalName);
                if (t != null && t.TypeKind != TypeKind.Error && c.IsSymbolAccessibleWithin(t, c.Assembly))
                {
                    return t;
                }
            }
            return null;
        }

        static IEnumerable<ITypeSymbol> Chain(ITypeSymbol type)
        {
            for (var t = type; t != null && t.SpecialType != SpecialType.System_Object; t = t.BaseType)
            {
                yield return t;
            }
        }

        static IEventSymbol FindEvent(IEnumerable<ITypeSymbol> chain, string name) => chain.SelectMany(t => t.GetMembers(name))
            .OfType<IEventSymbol>().FirstOrDefault(m => !m.IsStatic && m.DeclaredAccessibility != Accessibility.Private);

        // a method group conversion to the event's delegate: same arity, void, each parameter identity or reference-convertible
        static bool HasHandler(Compilation c, INamedTypeSymbol self, IEventSymbol ev, string method)
        {
            var invoke = (ev.Type as INamedTypeSymbol)?.DelegateInvokeMethod;
            if (invoke == null || !invoke.ReturnsVoid || !(c is CSharpCompilation cs))
            {
                return false;
            }
            for (var t = self; t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMembers(method).OfType<IMethodSymbol>())
                {
                    if (m.MethodKind == MethodKind.Ordinary && !m.IsGenericMethod && m.ReturnsVoid && m.Parameters.Length == invoke.Parameters.Length
                        && (ReferenceEquals(t, self) || m.DeclaredAccessibility != Accessibility.Private)
                        && m.Parameters.Zip(invoke.Parameters, (p, q) => p.RefKind == RefKind.None && q.RefKind == RefKind.None
                            && cs.ClassifyConversion(q.Type, p.Type) is var k && (k.IsIdentity || (k.IsImplicit && k.IsReference))).All(ok => ok))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        static string XAttr(XElement e, string local) => XNs.Select(n => (string)e.Attribute(n + local)).FirstOrDefault(v => v != null)?.Trim();

        static string Id(string n) => SyntaxFacts.GetKeywordKind(n) != SyntaxKind.None ? "@" + n : n;

        static string Esc(string dotted) => string.Join(".", dotted.Split('.').Select(Id));
    }
}
