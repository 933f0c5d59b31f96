/*
 * Button typed for the in-game menu: Exit or Resume.
 */
using UnityEngine;

class ZGDfiIgmBtn : ZGDfiButtonT<ZGDfiIgmBtn.BtnType> {
	public enum BtnType {
		Exit    = 0,
		Resume  = 1,
	}
}
