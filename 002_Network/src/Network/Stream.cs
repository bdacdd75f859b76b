/*
 * Writes append to one byte array, each time copying it into a new, larger array, while reads move
 * a cursor forward from the start of that same array, so pushing and popping on one stream do not
 * interfere. Push chooses the layout from the value's runtime type and Pop from the requested
 * type, so a value reads back correctly only as the type it was written as. Wire structs are
 * walked through their public instance fields in both directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Network
{
    /// <summary>
    /// A packet's bytes. Push writes a value as Converter does and a wire struct field by field in
    /// declaration order; arrays, lists and dictionaries are written as a 4-byte count and then
    /// their elements. Pop reads the same layout back.
    /// </summary>
    public class Stream
    {
        /// <summary>
        /// Starts empty and is never null.
        /// </summary>
        private byte[] _bytes = new byte[0];
        private int _cursor;

        public static Stream New() => new Stream();

        /// <summary>
        /// Wraps the given array without copying it, with the cursor at 0.
        /// </summary>
        public static Stream New(byte[] bytes) => new Stream { _bytes = bytes };

        /// <summary>
        /// The byte count is cast to ushort, so a stream longer than 65535 bytes wraps: 70000 bytes
        /// reports 4464.
        /// </summary>
        public ushort Length => (ushort) _bytes.Length;

        /// <summary>
        /// Also rewinds the read cursor.
        /// </summary>
        public void Clear()
        {
            _bytes = new byte[0];
            _cursor = 0;
        }

        /// <summary>
        /// Returns a copy, so later pushes do not change it.
        /// </summary>
        public byte[] ToBytes() => (byte[]) _bytes.Clone();

        /// <summary>
        /// The destination must hold at least as many bytes as the stream.
        /// </summary>
        public void CopyTo(byte[] destination) => Array.Copy(_bytes, destination, _bytes.Length);

        /// <summary>
        /// index must lie between 0 and the current length: inserting [9] at 1 into [1,2,3] gives
        /// [1,9,2,3].
        /// </summary>
        public void Insert(int index, byte[] bytes)
        {
            var merged = new byte[_bytes.Length + bytes.Length];
            Array.Copy(_bytes, merged, index);
            Array.Copy(bytes, 0, merged, index, bytes.Length);
            Array.Copy(_bytes, index, merged, index + bytes.Length, _bytes.Length - index);
            _bytes = merged;
        }

        public Stream Push(object value)
        {
            // Null values write nothing at all.
            if (value == null)
                return this;

            var type = value.GetType();
            // Types that Converter handles are appended as its bytes; only other types reach the
            // dictionary, list and struct branches.
            if (Converter.IsConvert(type))
                Insert(_bytes.Length, Converter.ToBytes(value, type));
            else if (value is IDictionary dictionary)
            {
                // The count is written as a 4-byte int, followed by key and value pairs in the
                // dictionary's enumeration order.
                Push(dictionary.Count);
                foreach (DictionaryEntry entry in dictionary)
                    Push(entry.Key).Push(entry.Value);
            }
            else if (value is IList list)
            {
                // Arrays land here too, since they implement IList.
                Push(list.Count);
                foreach (var element in list)
                    Push(element);
            }
            else
            {
                // Fields are written in the order GetFields returns them, the same order Pop reads
                // them in.
                foreach (var field in Fields(type))
                    PushField(field.GetValue(value), field.FieldType);
            }

            return this;
        }

        // A null string, list, array or dictionary field of a wire struct is written as empty.
        private void PushField(object value, Type type)
        {
            // The declared type decides here, because a null value has no runtime type to dispatch
            // on.
            if (value == null && type == typeof(string))
                Push("");
            else if (value == null && (typeof(IList).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type)))
                Push(0);
            else
                Push(value);
        }

        public T Pop<T>() => (T) Pop(typeof(T));

        /// <summary>
        /// Copies count bytes from the cursor and moves the cursor past them.
        /// </summary>
        public byte[] PopBytes(int count)
        {
            var bytes = new byte[count];
            Array.Copy(_bytes, _cursor, bytes, 0, count);
            _cursor += count;
            return bytes;
        }

        private object Pop(Type type)
        {
            // Enums are read as their underlying type and then converted.
            if (type.IsEnum)
            {
                var underlying = Enum.GetUnderlyingType(type);
                if (underlying == typeof(char))
                    return Enum.ToObject(type, BitConverter.ToChar(PopBytes(2), 0));
                return Enum.ToObject(type, Pop(underlying));
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: return Extracter<byte>.Extract(_bytes, ref _cursor);
                case TypeCode.SByte: return Extracter<sbyte>.Extract(_bytes, ref _cursor);
                case TypeCode.Int16: return Extracter<short>.Extract(_bytes, ref _cursor);
                case TypeCode.UInt16: return Extracter<ushort>.Extract(_bytes, ref _cursor);
                case TypeCode.Int32: return Extracter<int>.Extract(_bytes, ref _cursor);
                case TypeCode.UInt32: return Extracter<uint>.Extract(_bytes, ref _cursor);
                case TypeCode.Int64: return Extracter<long>.Extract(_bytes, ref _cursor);
                case TypeCode.UInt64: return Extracter<ulong>.Extract(_bytes, ref _cursor);
                case TypeCode.Single: return Extracter<float>.Extract(_bytes, ref _cursor);
                case TypeCode.Double: return Extracter<double>.Extract(_bytes, ref _cursor);
                case TypeCode.Boolean: return Extracter<bool>.Extract(_bytes, ref _cursor);
                case TypeCode.String:
                    // Strings carry a 4-byte character count followed by UTF-16 code units, so a
                    // count of 3 reads 6 bytes.
                    return Encoding.Unicode.GetString(PopBytes(Pop<int>() * 2));
            }

            if (type == typeof(byte[]))
                return PopBytes(Pop<int>());
            if (type == typeof(Guid))
                return new Guid(PopBytes(16));
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), Pop<int>());
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Pop(type.GetElementType()), i);
                return array;
            }

            // Any other type must be a struct or have a public parameterless constructor; it is
            // then filled as a dictionary, a list, or field by field.
            var collection = Activator.CreateInstance(type);
            if (collection is IDictionary dictionary)
            {
                // Key and value types come from the generic arguments, so only generic
                // dictionaries read back.
                var args = type.GetGenericArguments();
                for (int count = Pop<int>(); count > 0; count--)
                {
                    var key = Pop(args[0]);
                    // A duplicate key overwrites the earlier value.
                    dictionary[key] = Pop(args[1]);
                }
            }
            else if (collection is IList list)
            {
                var elementType = type.GetGenericArguments()[0];
                for (int count = Pop<int>(); count > 0; count--)
                    list.Add(Pop(elementType));
            }
            else
            {
                // For a struct, SetValue fills the boxed copy held in collection, and that box is
                // what is returned.
                foreach (var field in Fields(type))
                    field.SetValue(collection, Pop(field.FieldType));
            }

            return collection;
        }

        /// <summary>
        /// Public instance fields only: properties and private fields are neither written nor read.
        /// </summary>
        private static FieldInfo[] Fields(Type type) => type.GetFields(BindingFlags.Public | BindingFlags.Instance);
    }
}
