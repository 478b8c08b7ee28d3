// The phone stand-in's XAML loader: builds a page's (or the App's) elements from the stand-in's controls and the
// app's own classes onto the component that loads it.
using System.Collections;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace Phone
{
    static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static void Load(XElement xaml, object component)
        {
            Build(xaml, component, component);
        }

        static object Build(XElement xaml, object target, object root)
        {
            foreach (var attribute in xaml.Attributes())
            {
                var name = attribute.Name == X + "Name" ? "Name" : attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration || (attribute.Name.Namespace != XNamespace.None && name != "Name"))
                    continue;
                if (name == "Name" && root is FrameworkElement scope)
                    scope.Names[attribute.Value] = target;
                Set(target, name, attribute.Value, root);
            }
            foreach (var child in xaml.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    var content = Build(child, Create(child), root);
                    ((target as ApplicationBar)?.Buttons ?? ((FrameworkElement)target).Children).Add(content);
                    continue;
                }
                var property = target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                foreach (var item in child.Elements())
                {
                    var value = Build(item, Create(item), root);
                    if (property.GetValue(target) is IDictionary dictionary)
                        dictionary[item.Attribute(X + "Key").Value] = value;
                    else
                        property.SetValue(target, value);
                }
            }
            return target;
        }

        // A clr-namespace element is the app's class or the stand-in's of that namespace; any other, the stand-in's of that name.
        static object Create(XElement xaml)
        {
            var space = xaml.Name.NamespaceName.StartsWith("clr-namespace:") ? xaml.Name.NamespaceName.Substring(14).Split(';')[0] : null;
            var type = new[] { typeof(XamlLoader).Assembly, Application.Current.GetType().Assembly }.SelectMany(a => a.GetTypes())
                .First(t => t.IsPublic && t.Name == xaml.Name.LocalName && (space == null || t.Namespace == space));
            return Activator.CreateInstance(type);
        }

        // Events go to the root's method of that name; bindings are kept for the screen; theme resources and what the
        // stand-in lacks are passed over.
        static void Set(object target, string name, string value, object root)
        {
            var handler = target.GetType().GetEvent(name);
            if (handler != null)
            {
                handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, value));
                return;
            }
            var property = target.GetType().GetProperty(name);
            if (property == null)
                return;
            if (value.StartsWith("{Binding"))
                ((FrameworkElement)target).Bindings[name] = value;
            else if (!value.StartsWith("{StaticResource "))
                property.SetValue(target, property.PropertyType == typeof(Uri) ? new Uri(value, UriKind.RelativeOrAbsolute) : value);
        }
    }
}
