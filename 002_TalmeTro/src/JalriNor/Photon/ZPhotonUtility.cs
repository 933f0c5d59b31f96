/*
 * Reads typed values out of Photon operation parameters (byte-keyed dictionaries) and custom data
 * Hashtables. It also converts objects to and from Hashtables by reflecting over their instance
 * fields, renders nested payloads as debug text, and picks a room name that is not already listed.
 * Serialization and deserialization walk fields the same way and recurse through arrays of
 * objects, so the two must agree on which field types they handle. ObjectToString shares one
 * static StringBuilder with the private Write methods, which recurse through dictionaries,
 * Hashtables and arrays. GetFreeRoomName reads the manager's current room list.
 */
namespace JalriNor.Photon
{
    using JalriNor.DotNet;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using UnityEngine;

    public static class ZPhotonUtility
    {
        /// <summary>
        /// Both lazy serialization directions skip fields that carry this attribute, so after a
        /// round trip such fields hold whatever the parameterless constructor gave them.
        /// </summary>
        public class DontSerialize : System.Attribute
        {

        }

        /// <summary>
        /// Every ObjectToString call reuses this builder: it is cleared at the start of each call,
        /// and the text is copied out by ToString before the next call.
        /// </summary>
        private static StringBuilder _buffer = new StringBuilder(1000);

        /// <summary>
        /// Keys are stored boxed as byte, so later lookups must pass a byte too: in a Hashtable, a
        /// boxed int 1 does not equal a boxed byte 1.
        /// </summary>
        public static System.Collections.Hashtable CreateData(byte key, object value)
        {
            var result = new Hashtable();
            result[key] = value;
            return result;
        }

        public static Hashtable CreateData(byte k1, object v1, byte k2, object v2)
        {
            var result = new Hashtable();
            result[k1] = v1;
            result[k2] = v2;
            return result;
        }

        /// <summary>
        /// Reads key 254 as an int; the stored value must be a boxed int, because a boxed byte or
        /// long fails the unboxing cast, and a missing key throws from the dictionary indexer.
        /// </summary>
        public static int GetClientNr(IDictionary<byte, object> parameters)
        {
            var result = GetParametersField<int>(parameters, 254);
            return result;
        }

        /// <summary>
        /// Reads key 245 as a Hashtable; a stored value of any other type makes the cast throw.
        /// </summary>
        public static Hashtable GetParametersData(IDictionary<byte, object> parameters)
        {
            var result = GetParametersField<Hashtable>(parameters, 245);
            return result;
        }

        /// <summary>
        /// Unboxing needs the exact stored type, so TValue must match it; a nullable TValue also
        /// accepts its underlying type.
        /// </summary>
        public static TValue GetParametersField<TValue>(IDictionary<byte, object> parameters, byte key)
        {
            var result = (TValue)parameters[key];
            return result;
        }

        /// <summary>
        /// The stored value must be an Array, and the key must be present, because a missing key
        /// leaves array null. Elements are cast one at a time, so an object[] holding ints comes
        /// back as int[].
        /// </summary>
        public static TValue[] GetDataArray<TValue>(Hashtable data, byte key)
        {
            var array = GetDataField<Array>(data, key);

            var result = new TValue[array.Length];
            for (var i = 0; i < array.Length; i++)
            {
                result[i] = (TValue)array.GetValue(i);
            }

            return result;
        }

        /// <summary>
        /// Falls back to defaultValue only when the key is absent. A key that is present with a
        /// null value returns null, or throws for a non-nullable value type.
        /// </summary>
        public static TValue TryGetDataField<TValue>(Hashtable data, byte key, TValue defaultValue)
        {
            var result = defaultValue;
            if (data.ContainsKey(key))
            {
                result = (TValue)data[key];
            }

            return result;
        }

        /// <summary>
        /// A missing key reads as null from the Hashtable; that casts to null for reference and
        /// nullable types and throws for other value types.
        /// </summary>
        public static TValue GetDataField<TValue>(Hashtable data, byte key)
        {
            var result = (TValue)data[key];
            return result;
        }

        public static bool HasDataField(Hashtable data, byte key)
        {
            var result = data.ContainsKey(key);
            return result;
        }

        /// <summary>
        /// Reads the field as int? so that an absent key gives null, then converts through object,
        /// which unboxes the int as TEnum when the enum's underlying type is int. Example: a stored
        /// 2 yields the TEnum member whose value is 2.
        /// </summary>
        public static TEnum? TryGetEnumAsInt<TEnum>(Hashtable data, byte key) where TEnum : struct
        {
            TEnum? result = null;

            int? intValue = TryGetDataField<int?>(data, key, null);
            if (intValue.HasValue)
            {
                result = (TEnum)(object)intValue.Value;
            }

            return result;
        }

        /// <summary>
        /// The keys of the returned Hashtable are field names (strings), unlike the byte keys that
        /// CreateData uses.
        /// </summary>
        public static System.Collections.Hashtable LazySerialize<TValue>(TValue value)
        {
            return LazySerializeInner(value);
        }

        /// <summary>
        /// TValue must be a struct or have a public parameterless constructor, because the inner
        /// method creates it with Activator.CreateInstance.
        /// </summary>
        public static TValue LazyDeserialize<TValue>(Hashtable data)
        {
            return (TValue)LazyDeserializeInner(data, typeof(TValue));
        }

        public static string ObjectToString(object obj)
        {
            _buffer.Clear();
            WriteObjectInString(obj, _buffer);

            return _buffer.ToString();
        }

        /// <summary>
        /// Builds "Room " plus the current tick count and repeats until no entry in the manager's
        /// room list has that name; only rooms the manager has received are checked.
        /// </summary>
        public static string GetFreeRoomName()
        {
            string result = null;
            while (true)
            {
                result = string.Format("Room {0}", DateTime.Now.Ticks);
                var hasRoomWithName = JalriNorPhotonManager.sharedInstance.roomList.Any(x => x.roomName == result);
                if (!hasRoomWithName)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Dictionary&lt;byte, object&gt; is tested before Hashtable, and both before Array;
        /// anything else falls back to ToString, so strings print unquoted.
        /// </summary>
        private static void WriteObjectInString(object obj, StringBuilder builder)
        {
            if (obj == null)
            {
                builder.Append("null");
            }
            else if (obj is Dictionary<byte, object>)
            {
                WriteDictionaryInString((Dictionary<byte, object>)obj, builder);
            }
            else if (obj is Hashtable)
            {
                WriteHashtableInString((Hashtable)obj, builder);
            }
            else if (obj is Array)
            {
                WriteArrayInString((Array)obj, builder);
            }
            else
            {
                builder.Append(obj.ToString());
            }
        }

        /// <summary>
        /// Every entry, including the last, is followed by ", "; keys are passed through
        /// ZFieldFinder.StaticFieldName with ZPhotonOpKey rather than printed as numbers.
        /// </summary>
        private static void WriteDictionaryInString(Dictionary<byte, object> dict, StringBuilder builder)
        {
            builder.Append("{");
            foreach (var it in dict)
            {
                builder.Append(ZFieldFinder.StaticFieldName<ZPhotonOpKey, byte>(it.Key));
                builder.Append(": ");
                WriteObjectInString(it.Value, builder);
                builder.Append(", ");
            }

            builder.Append("}");
        }

        /// <summary>
        /// Keys print with their own ToString and values recurse. Example: a Hashtable that maps 1
        /// to an int array {2, 3} prints as "{1=[2, 3, ], }".
        /// </summary>
        private static void WriteHashtableInString(Hashtable hashtable, StringBuilder builder)
        {
            builder.Append("{");
            foreach (DictionaryEntry it in hashtable)
            {
                builder.Append(it.Key);
                builder.Append("=");
                WriteObjectInString(it.Value, builder);
                builder.Append(", ");
            }

            builder.Append("}");
        }

        private static void WriteArrayInString(Array arr, StringBuilder builder)
        {
            builder.Append("[");
            foreach (System.Object it in arr)
            {
                WriteObjectInString(it, builder);
                builder.Append(", ");
            }

            builder.Append("]");
        }

        /// <summary>
        /// Reads by reflection each field that is not marked DontSerialize. Primitives and strings
        /// are stored as they are, enums as int, and arrays of other elements as a Hashtable[]
        /// built by recursing into each element. Fields of any other type are left out of the
        /// result. GetFields does not return private fields declared in base classes, so those are
        /// not written either.
        /// </summary>
        private static Hashtable LazySerializeInner(object value)
        {
            var result = new Hashtable();

            var fieldInfos = value.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var it in fieldInfos)
            {
                var atrs = it.GetCustomAttributes(typeof(DontSerialize), false);
                var isDontSerialize = atrs.Length > 0;
                if (isDontSerialize)
                {
                    continue;
                }

                var fieldName = it.Name;
                var fieldType = it.FieldType;
                var fieldValue = it.GetValue(value);

                if (fieldType.IsPrimitive || (fieldType == typeof(string)))
                {
                    result[fieldName] = fieldValue;
                }
                else if (fieldType.IsEnum)
                {
                    result[fieldName] = (int)fieldValue;
                }
                else if (fieldType.IsArray)
                {
                    var asArray = (Array)fieldValue;
                    // Array elements are serialized field by field; a string array is written as
                    // it is and a null array is left out.
                    if (asArray == null)
                    {
                        continue;
                    }
                    if (fieldType.GetElementType() == typeof(string))
                    {
                        result[fieldName] = asArray;
                        continue;
                    }
                    // Example: a field holding two element objects becomes a Hashtable[] of length
                    // 2, and each entry is keyed by the element type's own field names.
                    var serializedArray = new Hashtable[asArray.Length];
                    for (var i = 0; i < asArray.Length; i++)
                    {
                        serializedArray[i] = LazySerializeInner(asArray.GetValue(i));
                    }

                    result[fieldName] = serializedArray;
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors LazySerializeInner: it creates a fresh instance, then fills each field not
        /// marked DontSerialize from the entry named after it. Fields of types the serializer
        /// leaves out keep what the constructor gave them.
        /// </summary>
        private static object LazyDeserializeInner(Hashtable data, Type targetType)
        {
            var result = Activator.CreateInstance(targetType);

            var fieldInfos = targetType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var it in fieldInfos)
            {
                var atrs = it.GetCustomAttributes(typeof(DontSerialize), false);
                var isDontSerialize = atrs.Length > 0;
                if (isDontSerialize)
                {
                    continue;
                }

                var fieldName = it.Name;
                var fieldType = it.FieldType;
                var dataValue = data[fieldName];

                if (fieldType.IsPrimitive || (fieldType == typeof(string)))
                {
                    it.SetValue(result, dataValue);
                }
                else if (fieldType.IsEnum)
                {
                    it.SetValue(result, (int)dataValue);
                }
                else if (fieldType.IsArray)
                {
                    var elementType = fieldType.GetElementType();
                    var serArr = (Array)dataValue;
                    // A null or absent array entry sets the field to null rather than to an empty
                    // array.
                    if (serArr == null)
                    {
                        it.SetValue(result, null);
                        continue;
                    }

                    // The new array takes the field's element type, so the Hashtable[] written by
                    // the serializer is turned back into typed objects one element at a time.
                    var resultOfArray = Array.CreateInstance(elementType, serArr.Length);
                    for (var i = 0; i < serArr.Length; i++)
                    {
                        // The serializer wrote string arrays as they are, so their elements are
                        // copied without recursing.
                        if (elementType == typeof(string))
                        {
                            resultOfArray.SetValue(serArr.GetValue(i), i);
                            continue;
                        }
                        var serSubElem = (Hashtable)serArr.GetValue(i);
                        var subValue = LazyDeserializeInner(serSubElem, elementType);
                        resultOfArray.SetValue(subValue, i);
                    }

                    it.SetValue(result, resultOfArray);
                }
            }

            return result;
        }
    }
}
