using System.IO;
using System.Linq;

namespace Telbezo.Infrastructure.Navigation;

public class NavUri : IEquatable<NavUri>
{
    private readonly Uri _uri;

    public NavUri(NavType type, NavScope scope, string group = null, string item = null) { _uri = GetUri(type, scope, group, item); }

    /// <summary>
    /// System.Uri lowercases scheme and host, so parsing ignores case to get the enum back.
    /// </summary>
    public NavType NavType => (NavType)Enum.Parse(typeof(NavType), _uri.Scheme, true);

    public NavScope NavScope
    {
        get
        {
            if (!string.IsNullOrEmpty(_uri.Host))
            {
                return (NavScope)Enum.Parse(typeof(NavScope), _uri.Host, true);
            }

            // Scope none is stored as an empty host, so an empty host maps back to none.
            return NavScope.none;
        }
    }

    string Group
    {
        get
        {
            if (_uri.Segments.Length <= 1)
            {
                return string.Empty;
            }

            // Segments are like "/", "Plan/", "Week", so index 1 is the group with its trailing
            // slash removed.
            return RemoveSlash(_uri.Segments[1]);
        }
    }

    public string Item
    {
        get
        {
            if (_uri.Segments.Length <= 2)
            {
                return string.Empty;
            }

            // Joins every segment after the group, so a nested item keeps its inner slashes, for
            // example "A/B".
            return string.Join("", _uri.Segments.Skip(2));
        }
    }

    public string Label => GetLabel();

    public override string ToString() { return _uri.ToString(); }

    public override int GetHashCode() { return _uri.GetHashCode(); }

    public NavUri GetBase(int depth)
    {
        // Returns null for a depth deeper than this address. A negative depth falls through to the
        // exception.
        if (depth > GetDepth())
        {
            return null;
        }

        NavUri uri = null;
        if (depth == 0)
        {
            // Depth 0 keeps only the type, giving an empty host.
            uri = new NavUri(NavType, NavScope.none, null, null);
        }
        else if (depth == 1)
        {
            uri = new NavUri(NavType, NavScope, null, null);
        }
        else if (depth == 2)
        {
            uri = new NavUri(NavType, NavScope, Group, null);
        }
        else if (depth == 3)
        {
            // Keeps only the first item segment, while depth 4 keeps the whole item path.
            uri = new NavUri(NavType, NavScope, Group, _uri.Segments[2]);
        }
        else if (depth == 4)
        {
            uri = new NavUri(NavType, NavScope, Group, Item);
        }
        else
        {
            throw new InvalidOperationException($"invalid depth of {depth}");
        }

        return uri;
    }

    /// <summary>
    /// Expands the wildcard type first, one concrete type at a time excluding any and none. Each
    /// result is then expanded again for a wildcard scope over the scopes SkipAnyfy allows.
    /// Example: (any, any, "G") yields (T, S, "G") for every such pair. A concrete address yields
    /// only itself.
    /// </summary>
    public IEnumerable<NavUri> Anyfy()
    {
        if (NavType == NavType.any)
        {
            foreach (NavType type in Enum.GetValues(typeof(NavType)))
            {
                if (type != NavType.any && type != NavType.none)
                {
                    var uri = new NavUri(type, NavScope, Group, Item);
                    foreach (var u in uri.Anyfy())
                    {
                        yield return u;
                    }
                }
            }
        }
        else if (NavScope == NavScope.any)
        {
            foreach (NavScope scope in Enum.GetValues(typeof(NavScope)))
            {
                if (scope.SkipAnyfy())
                {
                    continue;
                }

                var uri = new NavUri(NavType, scope, Group, Item);
                foreach (var u in uri.Anyfy())
                {
                    yield return u;
                }
            }
        }
        else
        {
            yield return this;
        }
    }

    public string GetLabel(int depth = -1)
    {
        if (depth == -1)
        {
            depth = GetDepth();
        }

        var label = string.Empty;
        if (depth == 0)
        {
            label = _uri.Scheme;
        }
        else if (depth == 1)
        {
            if (!string.IsNullOrEmpty(_uri.Host))
            {
                label = ((NavScope)Enum.Parse(typeof(NavScope), _uri.Host, true)).GetDisplayName();
            }
        }
        else if (_uri.Segments.Length > depth - 1)
        {
            label = RemoveSlash(_uri.Segments[depth - 1]);
        }

        label = Uri.UnescapeDataString(label);
        return label;
    }

    public bool IsBaseOf(NavUri uri)
    {
        var depth  = GetDepth();
        // Types and scopes are matched bitwise: any shared bit counts as a match. Groups must
        // match exactly from depth 2 on, and the item part is never compared.
        var result = (NavType & uri.NavType) != 0;
        // A depth-0 base matches on type alone.
        if (!result || depth <= 0)
        {
            return result;
        }

        result = (NavScope & uri.NavScope) != 0;
        if (result && depth > 1)
        {
            result = Group == uri.Group;
        }

        return result;
    }

    public int GetDepth()
    {
        if (!string.IsNullOrEmpty(_uri.Host))
        {
            return _uri.Segments.Length;
        }

        return 0;
    }

    public bool Equals(NavUri other)
    {
        var result = false;
        if (other is not null)
        {
            result = _uri == other._uri;
        }

        return result;
    }

    public override bool Equals(object obj) { return Equals(obj as NavUri); }

    public static bool operator ==(NavUri uri1, NavUri uri2)
    {
        // Two nulls are equal, and null on the left with a non-null right is unequal.
        var result = uri1 is null && uri2 is null;
        if (uri1 is not null)
        {
            result = uri1.Equals(uri2);
        }

        return result;
    }

    public static bool operator !=(NavUri uri1, NavUri uri2) { return !(uri1 == uri2); }

    static Uri GetUri(NavType type, NavScope scope, string group, string item)
    {
        var uri = new UriBuilder(type.ToString(), scope == NavScope.none ? null : scope.ToString()).Uri;
        if (string.IsNullOrEmpty(group))
        {
            return uri;
        }

        uri = new Uri(Path.Combine(uri.ToString(), group));

        if (string.IsNullOrEmpty(item))
        {
            return uri;
        }

        uri = new Uri(Path.Combine(uri.ToString(), item));

        return uri;
    }

    static string RemoveSlash(string s)
    {
        if (!string.IsNullOrEmpty(s) && s[s.Length - 1] == '/')
        {
            s = s.Substring(0, s.Length - 1);
        }

        return s;
    }
}
