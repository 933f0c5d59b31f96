using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using JalriNor.Model;

/// <summary>
/// Finds an object's stats: its ZSmartFloat fields marked with ZGDfiAttFieldStat, its own class's
/// and its base classes'. The fields of each type are looked up once; each instance keeps a cache
/// from key to stat.
/// </summary>
public static class ZGDfiCacheStat {

	private static Dictionary<Type, KeyValuePair<string, FieldInfo>[]> _typeToFields = new Dictionary<Type, KeyValuePair<string, FieldInfo>[]>();

	public static IEnumerable<string> GetStatKeys(Type type) {
		return GetFields(type).Select(x => x.Key);
	}

	/// <summary>
	/// Null when the object has no stat with the key. The cache is created on first use.
	/// </summary>
	public static ZSmartFloat TryGetStat(object owner, string key, ref Dictionary<string, ZSmartFloat> cache) {
		if (cache == null) {
			cache = CreateInstanceCache(owner);
		}

		ZSmartFloat stat;
		cache.TryGetValue(key, out stat);
		return stat;
	}

	public static Dictionary<string, ZSmartFloat> CreateInstanceCache(object owner) {
		var cache = new Dictionary<string, ZSmartFloat>();
		foreach (var kvField in GetFields(owner.GetType())) {
			cache[kvField.Key] = (ZSmartFloat)kvField.Value.GetValue(owner);
		}
		return cache;
	}

	/// <summary>
	/// In the same order for every instance of a type, so two clones can be walked in step.
	/// </summary>
	public static IEnumerator<ZSmartFloat> GetStatEnumerator(object owner, Dictionary<string, ZSmartFloat> cache) {
		foreach (var kvField in GetFields(owner.GetType())) {
			yield return cache[kvField.Key];
		}
	}

	/// <summary>
	/// Base class fields come first, then each class's in declaration order.
	/// </summary>
	private static KeyValuePair<string, FieldInfo>[] GetFields(Type type) {
		KeyValuePair<string, FieldInfo>[] fields;
		lock (_typeToFields) {
			if (!_typeToFields.TryGetValue(type, out fields)) {
				var list = new List<KeyValuePair<string, FieldInfo>>();
				if (type.BaseType != null) {
					list.AddRange(GetFields(type.BaseType));
				}
				var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				foreach (var field in type.GetFields(flags).OrderBy(x => x.MetadataToken)) {
					var att = (ZGDfiAttFieldStatAttribute)Attribute.GetCustomAttribute(field, typeof(ZGDfiAttFieldStatAttribute));
					if (att != null && field.FieldType == typeof(ZSmartFloat)) {
						list.Add(new KeyValuePair<string, FieldInfo>(att.key, field));
					}
				}
				fields = list.ToArray();
				_typeToFields[type] = fields;
			}
		}
		return fields;
	}
}
