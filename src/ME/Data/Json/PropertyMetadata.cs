/*
 * Holds reflected member info, whether that member is a field, and its type.
 */
using System.Reflection;
using System;
namespace ME.Data.Json
{
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }
}
