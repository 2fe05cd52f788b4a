// Stand-in for the LaunchDarkly server SDK, which NuGet does not serve here, and for the LaunchDarkly
// service, which can't be had. It holds only the members this project calls. Flag values come from the
// JSON file named by the LAUNCHDARKLY_FLAGS_FILE environment variable, shaped
// { "<sdk key>": { "<flag key>": <value>, ... }, ... }. A client whose key the file lacks never
// initializes, as a real client with a bad key would not.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using LaunchDarkly.Sdk.Server.Interfaces;

namespace LaunchDarkly.Sdk.Server
{
    public sealed class LdClient : ILdClient
    {
        public const string FlagsFileVariable = "LAUNCHDARKLY_FLAGS_FILE";

        private readonly Dictionary<string, JsonElement> _flags = new();

        public LdClient(string sdkKey)
        {
            var path = System.Environment.GetEnvironmentVariable(FlagsFileVariable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }

            using var document = JsonDocument.Parse(File.ReadAllText(path));
            if (!document.RootElement.TryGetProperty(sdkKey, out var flags) || flags.ValueKind != JsonValueKind.Object)
            {
                return;
            }

            foreach (var flag in flags.EnumerateObject())
            {
                _flags[flag.Name] = flag.Value.Clone();
            }

            Initialized = true;
        }

        public bool Initialized { get; }

        public bool BoolVariation(string key, User user, bool defaultValue = false)
        {
            return Initialized && _flags.TryGetValue(key, out var value) && value.ValueKind is JsonValueKind.True or JsonValueKind.False
                ? value.GetBoolean()
                : defaultValue;
        }

        public FeatureFlagsState AllFlagsState(User user)
        {
            var values = new Dictionary<string, LdValue>();
            if (Initialized)
            {
                foreach (var flag in _flags)
                {
                    values[flag.Key] = new LdValue(flag.Value);
                }
            }

            return new FeatureFlagsState(values);
        }

        /// <summary>
        /// The flags are read once at construction, so there is no connection to close.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class FeatureFlagsState
    {
        private readonly IReadOnlyDictionary<string, LdValue> _values;

        internal FeatureFlagsState(IReadOnlyDictionary<string, LdValue> values)
        {
            _values = values;
        }

        /// <summary>
        /// An unknown flag gives the null value.
        /// </summary>
        public LdValue GetFlagValueJson(string key) => _values.TryGetValue(key, out var value) ? value : LdValue.Null;
    }
}

namespace LaunchDarkly.Sdk.Server.Interfaces
{
    public interface ILdClient : System.IDisposable
    {
        bool Initialized { get; }

        bool BoolVariation(string key, User user, bool defaultValue = false);

        FeatureFlagsState AllFlagsState(User user);
    }
}

namespace LaunchDarkly.Sdk
{
    /// <summary>
    /// A JSON flag value; AsBool is true only for the JSON value true.
    /// </summary>
    public readonly struct LdValue
    {
        public static readonly LdValue Null = default;

        private readonly JsonElement _value;

        internal LdValue(JsonElement value)
        {
            _value = value;
        }

        public bool AsBool => _value.ValueKind == JsonValueKind.True;

        public bool IsNull => _value.ValueKind is JsonValueKind.Undefined or JsonValueKind.Null;
    }

    /// <summary>
    /// The user a flag is evaluated for: a key and named attributes, some of them private.
    /// </summary>
    public sealed class User
    {
        private readonly string _key;
        private readonly IReadOnlyDictionary<string, string?> _attributes;
        private readonly IReadOnlyCollection<string> _privateAttributes;

        private User(string key, IReadOnlyDictionary<string, string?> attributes, IReadOnlyCollection<string> privateAttributes)
        {
            _key = key;
            _attributes = attributes;
            _privateAttributes = privateAttributes;
        }

        public static UserBuilder Builder(string key) => new(key);

        public sealed class UserBuilder
        {
            private readonly string _key;
            private readonly Dictionary<string, string?> _attributes = new();
            private readonly HashSet<string> _privateAttributes = new();
            private string? _lastAttribute;

            internal UserBuilder(string key)
            {
                _key = key;
            }

            public UserBuilder FirstName(string? value) => Set("firstName", value);

            public UserBuilder LastName(string? value) => Set("lastName", value);

            public UserBuilder Email(string? value) => Set("email", value);

            public UserBuilder Custom(string name, string? value) => Set(name, value);

            /// <summary>
            /// Marks the attribute set just before as private.
            /// </summary>
            public UserBuilder AsPrivateAttribute()
            {
                if (_lastAttribute != null)
                {
                    _privateAttributes.Add(_lastAttribute);
                }

                return this;
            }

            public User Build() => new(_key, new Dictionary<string, string?>(_attributes), new List<string>(_privateAttributes));

            private UserBuilder Set(string name, string? value)
            {
                _attributes[name] = value;
                _lastAttribute = name;
                return this;
            }
        }
    }
}
