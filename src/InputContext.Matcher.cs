/*
 * Builds Entitas matchers for Input entities and registers the Input context's single component,
 * PutSample, at index 0.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed class InputMatcher
{
    /// <summary>
    /// Filled lazily on the first read of PutSample and reused afterwards, so every caller shares
    /// one matcher instance.
    /// </summary>
    static IMatcher<InputEntity> _matcherPutSample;

    public static IMatcher<InputEntity> PutSample
    {
        get
        {
            if (_matcherPutSample == null) {
                var matcher = (Matcher<InputEntity>)Matcher<InputEntity>.AllOf(InputComponentsLookup.PutSample);
                // Attaching the names lets the matcher print PutSample instead of a bare index 0.
                matcher.componentNames = InputComponentsLookup.componentNames;
                _matcherPutSample = matcher;
            }

            return _matcherPutSample;
        }
    }

    /// <summary>
    /// These overloads only forward to Matcher&lt;InputEntity&gt;, so callers can build compound
    /// matchers without naming the generic type.
    /// </summary>
    public static IAllOfMatcher<InputEntity> AllOf(params int[] indices)
    {
        return Matcher<InputEntity>.AllOf(indices);
    }

    public static IAllOfMatcher<InputEntity> AllOf(params IMatcher<InputEntity>[] matchers)
    {
        return Matcher<InputEntity>.AllOf(matchers);
    }

    public static IAnyOfMatcher<InputEntity> AnyOf(params int[] indices)
    {
        return Matcher<InputEntity>.AnyOf(indices);
    }

    public static IAnyOfMatcher<InputEntity> AnyOf(params IMatcher<InputEntity>[] matchers)
    {
        return Matcher<InputEntity>.AnyOf(matchers);
    }
}

public sealed class InputAttribute : ContextAttribute
{
    public InputAttribute() : base("Input") {}
}

public static class InputComponentsLookup
{
    public const int PutSample = 0;

    public const int TotalComponents = 1;

    public static readonly string[] componentNames = {
        "PutSample"
    };

    public static readonly System.Type[] componentTypes = {
        typeof(PutSampleComponent)
    };
}
