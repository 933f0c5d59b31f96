/*
 * Helpers for Photon payloads: building and reading byte-keyed Hashtables and parameter
 * dictionaries, a reflection-based field serializer to and from Hashtables, a readable string dump
 * of nested payloads, and a generator of room names not present in the manager's room list. The
 * read helpers cast without converting, so the stored type must match the requested one exactly.
 * ObjectToString walks nested dictionaries, Hashtables and arrays recursively through the Write
 * helpers, all appending to one static StringBuilder.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using JalriNor;
using JalriNor.DotNet;

namespace JalriNor.Photon
{
	public static class ZPhotonUtility
	{
		#region member variable
		
		/// <summary>
		/// Reused by each ObjectToString call and cleared at its start; the returned string no
		/// longer depends on it.
		/// </summary>
		private static StringBuilder _buffer = new StringBuilder(1000);
		
		#endregion
		
		#region method
		
		public static Hashtable CreateData(byte key, object value)
		{
			Hashtable data = new Hashtable();
			// Keys are stored boxed as byte, so lookups must use byte keys too: a Hashtable
			// holding key (byte)1 does not match key 1 as int.
			data[key] = value;
			return data;
		}
		
		public static Hashtable CreateData(byte k1, object v1, byte k2, object v2)
		{
			Hashtable data = new Hashtable();
			data[k1] = v1;
			data[k2] = v2;
			return data;
		}
		
		public static int GetClientNr(IDictionary<byte, object> parameters)
		{
			int clientNr = GetParametersField<int>(parameters, (byte)ZPhotonOpKey.ClientNr);
			return clientNr;
		}
		
		public static Hashtable GetParametersData(this IDictionary<byte, object> parameters)
		{
			Hashtable data = GetParametersField<Hashtable>(parameters, (byte)ZPhotonOpKey.Data);
			return data;
		}
		
		public static TValue GetParametersField<TValue>(IDictionary<byte, object> parameters, byte key)
		{
			// The indexer throws when the key is missing, and the cast throws when the stored
			// value is not exactly TValue (a boxed int is not read as long).
			TValue field = (TValue) parameters[key];
			return field;
		}
		
		public static TValue[] GetDataArray<TValue>(this Hashtable data, byte key)
		{
			Array arr = GetDataField<Array>(data, key);
			// Each element is cast on its own, so an object[] holding ints can be read as int[]; a
			// missing key gives a null array here and Length throws.
			TValue[] ret = new TValue[arr.Length];
			for(int i=0; i < arr.Length; i++)
			{
				ret[i] = (TValue) arr.GetValue(i);
			}
			return ret;
		}
		
		public static TValue TryGetDataField<TValue>(Hashtable data, byte key, TValue defaultValue)
		{
			TValue v = defaultValue;
			// Only a missing key yields the default; a key present with a null value returns null,
			// or throws when TValue is a non-nullable value type.
			if(data.ContainsKey(key))
			{
				v = (TValue) data[key];
			}
			return v;
		}
		
		public static TValue GetDataField<TValue>(this Hashtable data, byte key)
		{
			// A missing key gives null from the Hashtable indexer; that null is returned for
			// reference types and throws on unboxing for value types.
			TValue field = (TValue) data[key];
			return field;
		}
		
		public static bool HasDataField(Hashtable data, byte key)
		{
			bool ret = data.ContainsKey(key);
			return ret;
		}
		
		public static TEnum? TryGetEnumAsInt<TEnum>(this Hashtable data, byte key)
			where TEnum : struct
		{
			TEnum? ret = null;
			// The value must be stored as int; a stored 2 unboxes as int? and becomes TEnum value
			// 2, while an enum whose underlying type is not int fails the cast.
			int? nullableInt = TryGetDataField<int?>(data, key, null);
			if(nullableInt.HasValue)
			{
				ret = (TEnum)(object)nullableInt.Value;
			}
			return ret;
		}
		
		public static Hashtable LazySerialize<TValue>(TValue value)
		{
			return LazySerializeInner(value);
		}
		
		public static TValue LazyDeserialize<TValue>(Hashtable data)
		{
			return (TValue) LazyDeserializeInner(data, typeof(TValue));
		}
		
		public static string ObjectToString(object obj)
		{
			_buffer.Clear();
			WriteObjectInString(obj, _buffer);
			return _buffer.ToString();
		}
		
		public static string GetFreeRoomName()
		{
			string roomName = null;
			// Each pass builds a name from the current tick count and repeats only while some
			// known room already has that name.
			while(true)
			{
				roomName = string.Format("Room {0}", DateTime.Now.Ticks);
				bool isUsed = JalriNorPhotonManager.sharedInstance.roomList.Any(x => x.roomName == roomName);
				if(isUsed == false)
				{
					break;
				}
			}
			return roomName;
		}
		
		private static void WriteObjectInString(object obj, StringBuilder builder)
		{
			if(obj == null)
			{
				builder.Append("null");
			}
			else if(obj is Dictionary<byte, object>)
			{
				WriteDictionaryInString((Dictionary<byte, object>)obj, builder);
			}
			else if(obj is Hashtable)
			{
				WriteHashtableInString((Hashtable)obj, builder);
			}
			else if(obj is Array)
			{
				WriteArrayInString((Array)obj, builder);
			}
			else
			{
				// Anything that is not a dictionary, Hashtable or array, strings included, is
				// written with ToString.
				builder.Append(obj.ToString());
			}
		}
		
		private static void WriteDictionaryInString(Dictionary<byte, object> dict, StringBuilder builder)
		{
			// Every entry, the last one included, is followed by ", ", so a one-entry dictionary
			// renders as "{Key: value, }".
			builder.Append("{");
			
			foreach(KeyValuePair<byte, object> pair in dict)
			{
				builder.Append(ZFieldFinder.StaticFieldName<ZPhotonOpKey, byte>(pair.Key));
				builder.Append(": ");
				WriteObjectInString(pair.Value, builder);
				builder.Append(", ");
			}
			
			builder.Append("}");
		}
		
		private static void WriteHashtableInString(Hashtable hashtable, StringBuilder builder)
		{
			// Keys are written as they stand with '=', so a table mapping 1 to "x" gives "{1=x,
			// }".
			builder.Append("{");
			
			foreach(DictionaryEntry pair in hashtable)
			{
				builder.Append(pair.Key);
				builder.Append("=");
				WriteObjectInString(pair.Value, builder);
				builder.Append(", ");
			}
			
			builder.Append("}");
		}
		
		private static void WriteArrayInString(Array arr, StringBuilder builder)
		{
			builder.Append("[");
			
			foreach(object obj in arr)
			{
				WriteObjectInString(obj, builder);
				builder.Append(", ");
			}
			
			builder.Append("]");
		}
		
		/// <summary>
		/// Writes instance fields, public and non-public, keyed by field name. Only primitive,
		/// string, enum and array fields are written; other types are left out. Each array element
		/// becomes its own nested Hashtable, but a string array is written as it is and a null array
		/// is left out.
		/// </summary>
		private static Hashtable LazySerializeInner(object value)
		{
			Hashtable table = new Hashtable();
			
			FieldInfo[] fieldInfoList = value.GetType().GetFields(
				BindingFlags.Instance 
				| BindingFlags.Public
				| BindingFlags.NonPublic);
			
			foreach(FieldInfo fieldInfo in fieldInfoList)
			{
				// Fields marked DontSerialize on the field itself are skipped; the same check in
				// LazyDeserializeInner keeps both directions matched.
				if(fieldInfo.GetCustomAttributes(typeof(DontSerialize), false).Length > 0)
				{
					continue;
				}
				
				string fieldName = fieldInfo.Name;
				Type fieldType = fieldInfo.FieldType;
				object fieldValue = fieldInfo.GetValue(value);
				
				// For example, an object with int hp = 5, an enum field of value 2 and a string[]
				// field gives hp = 5, the enum as 2, and that same string array by reference.
				if(fieldType.IsPrimitive || fieldType == typeof(string))
				{
					table[fieldName] = fieldValue;
				}
				else if(fieldType.IsEnum)
				{
					table[fieldName] = (int)fieldValue;
				}
				else if(fieldType.IsArray)
				{
					Array arr = (Array) fieldValue;
					if(arr == null)
					{
						continue;
					}
					if(fieldType.GetElementType() == typeof(string))
					{
						table[fieldName] = arr;
						continue;
					}
					Hashtable[] ret = new Hashtable[arr.Length];
					
					for(int i=0; i < arr.Length; i++)
					{
						// Each element is serialized as an object in its own right, so the element
						// type's own instance fields decide its table.
						ret[i] = LazySerializeInner(arr.GetValue(i));
					}
					
					table[fieldName] = ret;
				}
				else
				{
				}
			}
			return table;
		}
		
		private static object LazyDeserializeInner(Hashtable data, Type targetType)
		{
			// Needs a parameterless constructor on targetType; fields of types not handled below
			// keep whatever that constructor gives them.
			object result = Activator.CreateInstance(targetType);
			
			FieldInfo[] fieldInfoList = targetType.GetFields(
				BindingFlags.Instance 
				| BindingFlags.Public
				| BindingFlags.NonPublic);
			
			foreach(FieldInfo fieldInfo in fieldInfoList)
			{
				if(fieldInfo.GetCustomAttributes(typeof(DontSerialize), false).Length > 0)
				{
					continue;
				}
				
				string fieldName = fieldInfo.Name;
				Type fieldType = fieldInfo.FieldType;
				object fieldValue = data[fieldName];
				
				if(fieldType.IsPrimitive || fieldType == typeof(string))
				{
					fieldInfo.SetValue(result, fieldValue);
				}
				else if(fieldType.IsEnum)
				{
					fieldInfo.SetValue(result, (int)fieldValue);
				}
				else if(fieldType.IsArray)
				{
					Type elemType = fieldType.GetElementType();
					
					Array arr = (Array) fieldValue;
					if(arr == null)
					{
						fieldInfo.SetValue(result, null);
						continue;
					}
					// A new array of the field's element type is built; string elements are copied
					// one by one, and other elements are rebuilt from their nested Hashtable.
					Array ret = Array.CreateInstance(elemType, arr.Length);
					
					for(int i = 0; i < arr.Length; i++)
					{
						if(elemType == typeof(string))
						{
							ret.SetValue(arr.GetValue(i), i);
							continue;
						}
						Hashtable hashtable = (Hashtable)arr.GetValue(i);
						object lazyValue = LazyDeserializeInner(hashtable, elemType);
						ret.SetValue(lazyValue, i);
					}
					
					fieldInfo.SetValue(result, ret);
				}
				else
				{
				}
			}
			
			return result;
		}
		
		#endregion
		
		#region class
		
		public class DontSerialize : Attribute
		{
			
		}
		
		#endregion
	}
}
