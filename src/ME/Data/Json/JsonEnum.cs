/*
 * Enums for JSON value kinds, defaulting to None, and an internal set of position conditions.
 */
namespace ME.Data.Json
{
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Single,
        Boolean,
    }

    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value,
    }
}
