/*
 * Collects key/value pairs through chained Add calls and hands back the dictionary used as
 * analytics event parameters.
 */
using System.Collections.Generic;

public class AnalyticsParameterBuilder
{
    private Dictionary<string, object> dictionary;

    public AnalyticsParameterBuilder(Dictionary<string, object> dictionary = null)
    {
        this.dictionary = dictionary != null ? dictionary : new Dictionary<string, object>();
    }

    public AnalyticsParameterBuilder() : this(null)
    {
    }

    public AnalyticsParameterBuilder Add(string key, object value)
    {
        // Dictionary.Add throws on a duplicate or null key, so each key may be added only once per
        // builder.
        dictionary.Add(key, value);
        return this;
    }

    public Dictionary<string, object> Build()
    {
        // Returns the same dictionary instance, not a copy.
        return dictionary;
    }

}
