/*
 * Reflection helpers that classify types: whether a type carries ProtoBuf's ProtoContract
 * attribute, including inherited ones, whether it can hold null, and whether it is one of the
 * listed integer or double types.
 */
using System;
using System.Reflection;

namespace ME {
	public static class _CoreExtensions {

		// 是否prophuff
		public static bool IsProtoContract<T>() {

			Type type = typeof(T);

			object[] attrs = type.GetCustomAttributes(typeof(ProtoBuf.ProtoContractAttribute), true);

			if (attrs != null && attrs.Length > 0)
				return true;

			return false;
		}
	}

    public static class TypeUtils {

        // 是否为可空类型
        public static bool IsNullable(Type type) {

            // True for Nullable<T> and for every reference type.
            return (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>)) || (!type.IsValueType);
        }

        // 是否为数字类型
        public static bool IsNumber(Type type) {

            // Single and Decimal are not listed, so float and decimal return false.
            return type == typeof(Int32)
            || type == typeof(UInt32)
            || type == typeof(Int64)
            || type == typeof(UInt64)
            || type == typeof(Int16)
            || type == typeof(UInt16)
            || type == typeof(SByte)
            || type == typeof(Byte)
            || type == typeof(Double);
        }
    }
}
