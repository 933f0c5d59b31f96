/*
 * Builds fixed-width label lines made of a text part and a value part. The text is padded with
 * cDelimiter to maxLengthText, or cut with an ellipsis. The value part is formatted by a subclass
 * and left-padded to maxLenghtValue. Setting value or text, or enabling the component, rewrites
 * the label, but only while enabled and with uiLabel set. The float variant uses two decimals and
 * switches to one-decimal exponent form when that is too long. The int variant drops trailing
 * digits and appends k, M or B.
 */
using UnityEngine;
using System.Collections.Generic;

using JalriNor.UnityAux;

internal abstract class ZGDfiDhudItemTrack<TVal> : ZGDfiDhudItem where TVal : struct, System.IComparable {
	private UILabel _uiLabel;


	public char cDelimiter = '_';
	private char _cThreeDot = '…';
	public int maxLengthText = 11;
	public int maxLenghtValue = 8;

	private TVal _value = new TVal();
	private string _text = string.Empty;



	protected abstract string FormatedValue();



	public UILabel uiLabel {
		get { return _uiLabel; }
		set { _uiLabel = value; }
	}

	public TVal value {
		get { return _value; }
		set {
			_value = value;
			TryUpdateUiLabelText();
		}
	}

	public string text {
		get { return _text; }
		set {
			_text = value;
			TryUpdateUiLabelText();
		}
	}


	// From Monobehavior

	private void OnEnable() {
		TryUpdateUiLabelText();
	}


	// Callbacks

	public void OnValueChanged(TVal value) {
		// Takes a value in callback form and routes it through the property setter so the label
		// refreshes.
		this.value = value;
	}


	// Utility

	private string FormatedText() {
		string val = null;

		if(_text.Length <= maxLengthText) {
			// Short text is padded to full width: "Hp" with width 11 becomes "Hp" followed by nine
			// delimiters.
			val = _text + new string(cDelimiter, maxLengthText - _text.Length);
		} else {
			// Long text keeps its first 10 characters plus the ellipsis, so the result is still 11
			// characters.
			val = _text.Substring(0, maxLengthText - 1) + _cThreeDot;
		}

		return val;
	}

	private void TryUpdateUiLabelText() {
		// The this != null check uses Unity's overloaded comparison, which is false for a
		// destroyed component.
		if(this != null && enabled && _uiLabel != null) { 
			_uiLabel.text = FormatedText() + FormatedValue();
		}
	}
}


internal class ZGDfiDhudItemTrackFloat : ZGDfiDhudItemTrack<float> {
	private string _formatNormal = "F2";
	private string _formatBig = "E1";
	
	
	
	protected override string FormatedValue() {
		string str = value.ToString(_formatNormal).Trim();
		if(str.Length > maxLenghtValue) {
			str = value.ToString(_formatBig);
		}

		// Max(0, ...) keeps the pad count from going negative when even the exponent form is
		// longer than the limit.
		str = new string(cDelimiter, Mathf.Max(0, maxLenghtValue - str.Length)) + str;
		return str;
	}
}


internal class ZGDfiDhudItemTrackInt : ZGDfiDhudItemTrack<int> {
	private Dictionary<int, string> _orderAliases;



	/// <summary>
	/// Maps a count of dropped digits to the suffix that stands for it.
	/// </summary>
	public ZGDfiDhudItemTrackInt() {
		var orders = new Dictionary<int, string>();
		orders.Add(3, "k");
		orders.Add(6, "M");
		orders.Add(9, "B");

		_orderAliases = orders;
	}



	protected override string FormatedValue() {
		var str = value.ToString();
		if(str.Length > maxLenghtValue) {
			int orderToCut = 0;
			foreach(var curOrder in _orderAliases.Keys) {
				// Picks the first key found that is larger than the excess digit count, so there
				// is room for the suffix. For example 1234567890 with width 8 has an excess of 2,
				// so 3 digits are cut and it becomes "1234567k".
				if(curOrder > str.Length - maxLenghtValue) {
					orderToCut = curOrder;
					break;
				}
			}
			str = str.Remove(str.Length - orderToCut, orderToCut) + _orderAliases[orderToCut];
		}
		str = new string(cDelimiter, maxLenghtValue - str.Length) + str;
		return str;
	}
}
