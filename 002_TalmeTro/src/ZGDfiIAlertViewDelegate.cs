/*
 * Answers, for a button index, whether the alert view may handle that click.
 */
using UnityEngine;

internal interface ZGDfiIAlertViewDelegate
{
	bool CouldHandleClick(ZGDfiAlertView alertView, int btnIndex);
}
