/*
 * Delegates that write a value to a JsonWriter, untyped for internal use and typed for public use.
 */
using System;
using LitJson;

namespace ME.Data.Json
{
    internal delegate void ExporterFunc(System.Object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
}
