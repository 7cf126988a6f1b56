/*
 * Delegates that convert an input value, untyped internally and from TJson to TValue publicly.
 */
using System;

namespace ME.Data.Json
{
    internal delegate System.Object ImporterFunc(System.Object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
