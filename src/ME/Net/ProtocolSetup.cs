/*
 * Builds a two-way map between protocol IDs and message types by scanning every assembly loaded in
 * the current AppDomain when the object is constructed. A type is registered when it is exported,
 * implements protobuf-net's IExtensible, and has a property named id with a DefaultValueAttribute
 * whose value is an enum; that enum value cast to int becomes the ID. Lookups log a warning and
 * return null or 0 when nothing matches. Assemblies loaded after construction are not scanned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using ProtoBuf;
using ME;

namespace ME.Net
{
    public class ProtocolSetup
    {
        private Dictionary<int, Type> _id2TypeDic = new Dictionary<int, Type>();
        private Dictionary<Type, int> _type2IDDic = new Dictionary<Type, int>();

        public ProtocolSetup()
        {
            // Only assemblies already loaded at construction are scanned.
            Assembly[] arrAssembly = AppDomain.CurrentDomain.GetAssemblies();

            for (int i = 0; i < arrAssembly.Length; ++i)
            {
                LoadAssembly(arrAssembly[i]);
            }
        }

        private void LoadAssembly(Assembly a)
        {
            // Failures are caught per assembly: the error is logged, types registered from that
            // assembly before the exception are kept, and scanning continues with the next
            // assembly.
            try
            {
                Type[] types = a.GetExportedTypes();
                for (int i = 0, iCount = types.Length; i < iCount; ++i)
                {
                    Type type = types[i];
                    if (typeof(IExtensible).IsAssignableFrom(type))
                    {
                        PropertyInfo info = type.GetProperty("id");
                        if (info != null)
                        {
                            object[] attrs = info.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                            for (int j = 0; j < attrs.Length; ++j)
                            {
                                DefaultValueAttribute attr = attrs[j] as DefaultValueAttribute;
                                if (attr.Value.GetType().IsEnum)
                                {
                                    // Unboxing the enum to int works only when the enum's
                                    // underlying type is int; other underlying types throw, which
                                    // ends the scan of that assembly.
                                    int id = (int)attr.Value;

                                    // If two types share an ID, the later one replaces the earlier
                                    // in the id-to-type map, while both keep their entries in the
                                    // type-to-id map.
                                    _id2TypeDic[id] = type;
                                    _type2IDDic[type] = id;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GameLog.OutputDebugString(ELogCat.NET, ELogLevel.Error, e.ToString());
            }
        }

        public Type GetProtocolType(int id)
        {
            if (_id2TypeDic.ContainsKey(id))
            {
                return _id2TypeDic[id];
            }

            // An unknown ID is logged and yields null, so callers must check for null.
            GameLog.OutputDebugString(ELogCat.NET, ELogLevel.Warning, "没找到协议： " + id);
            return null;
        }

        public int GetProtocolID(Type type)
        {
            if (!_type2IDDic.ContainsKey(type))
            {
                GameLog.OutputDebugString(ELogCat.NET, ELogLevel.Warning, "ProtocolConfig.GetProtocolID未找到: " + type);
                // An unknown type yields 0, which cannot be told apart from a protocol whose ID is
                // 0.
                return 0;
            }
            return _type2IDDic[type];
        }
    }
}
