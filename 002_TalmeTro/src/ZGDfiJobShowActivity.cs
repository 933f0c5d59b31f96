/*
 * Wraps an activity popup as a job. `DoBegin` creates and shows the popup; a forced fetch tears it
 * down. The popup's cancel button also tears it down, after which the job passes a false answer to
 * `Fetch`.
 */
using JalriNor;
using JalriNor.Skeleton;
using UnityEngine;

class ZGDfiJobShowActivity : ZJobSimple<ZAnsSimple> {
	
	/// <summary>
	/// These readonly initializers are only defaults; the constructor overwrites all three.
	/// </summary>
	private readonly bool _showBg              = true;
	private readonly ZGDfiLocalizedString _cancelBtnTitle = null;
	private readonly ZGDfiLocalizedString _message        = null;
	
	private ZGDfiActivityView _activityView = null;
	
	public ZGDfiJobShowActivity (ZGDfiLocalizedString message, bool showBg, ZGDfiLocalizedString cancelBtnTitle = null):base() {
		_showBg         = showBg;
		_message        = message;
		_cancelBtnTitle = cancelBtnTitle;
	}

	protected override void DoBegin () {
		// The cancel callback is bound to this job, so the popup's button drives the job's
		// completion.
		_activityView = ZGDfiActivityView.CreateAndShow(
			_message,
			_showBg,
			this.OnActivityViewButtonCancelClick,
			_cancelBtnTitle
		);
	}
	
	protected override void DoForceFetch (ZAnsSimple ans, ref ZIJob restoringJob) {
		// Hides and destroys the popup, then drops the reference, so activityView returns null
		// afterwards.
		_activityView.HideAndDestroy();
		_activityView = null;
	}
	
	protected override ZAnsSimple CreateForceFetchAns (bool ansCode) {
		return (new ZAnsSimple(ansCode));
	}

	public ZGDfiActivityView activityView {
		get {
			return _activityView;
		}
	}

	// MARK: - Button cancel events
	
	private void OnActivityViewButtonCancelClick (ZGDfiActivityView activityView) {
		// The popup is destroyed first, then the job is completed with a false answer.
		_activityView.HideAndDestroy();
		Fetch(new ZAnsSimple(false));
	}
	
}
