using System;

/// <summary>
/// Marks a ZSmartFloat field as the stat with the given key (see ZGDfiCacheStat).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ZGDfiAttFieldStatAttribute : Attribute {

	private string _key;

	public ZGDfiAttFieldStatAttribute(string key) {
		_key = key;
	}

	public string key {
		get { return _key; }
	}
}
