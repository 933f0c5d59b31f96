/*
 * Kinds of JSON value, with None first as the zero default.
 */
using System;


namespace LitJson
{
	public enum JsonType {
		None,

		Object,
		Array,
		String,
		Int,
		Long,
		Single,
		Double,
		Boolean
	}
}
