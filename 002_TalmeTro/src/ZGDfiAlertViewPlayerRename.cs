/*
 * Lets the player enter a new name in an alert popup, validating every edit and locking the OK
 * button until the text is non-empty, at most eight characters long and made only of Latin
 * letters, digits and hyphens. Both an input change and a submit store the formatted name and run
 * the check again. Pressing the button with tag 0 saves the name. Guests write it straight to the
 * local profile. Other players first push it to the server in a coroutine, and it is saved locally
 * only if that update succeeds; otherwise an error alert is shown.
 */
using System;
using System.Collections;

using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Global;

using TalmeTro;

internal class ZGDfiAlertViewPlayerRename : ZGDfiAlertView
{
	public bool				showAlertViewBg = true;
	public UIInput[]		inputArray;
	public ZGDfiLabel		message;

	private object		_btTag;
	private string		_playerName;
	/// <summary>
	/// Whitelist checked one character at a time in CheckButtonLock; any character outside it
	/// blocks the name.
	/// </summary>
	private string		_allowSymbols = "QWERTYUIOPASDFGHJKLZXCVBNMqwertyuiopasdfghjklzxcvbnm-9876543210";
	/// <summary>
	/// Upper bound on the formatted name's length; a 9-character name locks OK and shows the length
	/// message.
	/// </summary>
	private int			_maxLength = 8;

	private ZGDfiPopupViewBtn.BtnType	_btType;
	private ZGDfiButton					_btnOk;

	protected override void DoStart ()
	{
		_btnOk = transform.Find("btn_ok").GetComponent<ZGDfiButton>();
		// Locked from the start, so OK cannot be pressed before a name has passed CheckButtonLock.
		_btnOk.isLocked = true;

		inputArray[0].onSubmit += OnSubmitName;

		ZGDfiUiInputChanged		inputChanged = inputArray[0].gameObject.GetComponent<ZGDfiUiInputChanged>();
		inputChanged.onInputChanged += OnInputChangedName;

		// Hides the error label until the first validation runs.
		ShowErrorMessage(false, null);
	}

	protected override void DoOnClick (ZGDfiPopupViewBtn.BtnType buttonType, object buttonTag)
	{
		int		btnTag;

		// A tag that does not parse as an int leaves btnTag at 0, so it takes the save path.
		int.TryParse(buttonTag.ToString(), out btnTag);
		if (btnTag == 0)
		{
			if (ZGDfiLoginManager.sharedInstance.isGuest)
			{
				SaveNameToProfile();
			}
			else
			{
				ZScheduleManager.sharedInstance.BeginFiber(CoSynchronizeName, null);
			}
		}

		// Base handling runs for every button, after any save has been done or started.
		base.DoOnClick(buttonType, buttonTag);
	}

	public string	playerName { get { return _playerName; } }

	/// <summary>
	/// Returns true when OK must stay locked. Empty text locks it without a message, while an
	/// overlong or disallowed name also shows a localized error. Length is checked before
	/// characters, so "abc$defgh" (9 chars) reports only the length.
	/// </summary>
	private bool CheckButtonLock (string text)
	{
		ShowErrorMessage(false, null);

		bool	shouldLockBtn = false;

		string	wMessage = string.Empty;

		if (string.IsNullOrEmpty(text))
		{
			shouldLockBtn = true;
			ShowErrorMessage(false, null);
		}
		else if(text.Length > _maxLength)
		{
			shouldLockBtn = true;
			ShowErrorMessage(true, TalmeTro.ZLocUtility.String("menu_player_name_length"));
		}
		else
		{
			bool	wrong = true;

			for (int i = 0; i < text.Length; i++)
			{
				// For each character, wrong starts false and becomes true only on a match with an
				// allowed symbol. If it stays false, the character is added once, quoted, to
				// wMessage; for example "a!b!" yields "'!' ".
				wrong = false;
				for (int j = 0; j < _allowSymbols.Length; j++)
				{
					if(text[i] == _allowSymbols[j])
					{
						wrong = true;
						break;
					}
				}
				
				if(!wrong) if(!wMessage.Contains(text[i].ToString())) wMessage = wMessage + "\'" + text[i].ToString() + "\' ";
			}

			// Any collected character locks OK; wMessage only decides this and is not itself
			// displayed.
			if(!string.IsNullOrEmpty(wMessage))
			{
				shouldLockBtn = true;
				ShowErrorMessage(true, TalmeTro.ZLocUtility.String("menu_player_name_message_error"));
			}
		}

		return shouldLockBtn;
	}

	private void OnSubmitName (string playerName)
	{
		// Validation runs on the formatted name, so what GetPlayerNameFormatted returns is what
		// gets checked and saved.
		_playerName = ZGDfiMenuTools.GetPlayerNameFormatted(playerName);

		_btnOk.isLocked = CheckButtonLock(this.playerName);
	}

	private void OnInputChangedName (UIInput input)
	{
		_playerName = ZGDfiMenuTools.GetPlayerNameFormatted(input.text);

		_btnOk.isLocked = CheckButtonLock(this.playerName);
	}

	private void ShowErrorMessage (bool show, ZGDfiLocalizedString errorText)
	{
		message.gameObject.SetActive(show);
		if(show) message.SetLocalizedText(errorText);
	}

	private void SaveNameToProfile ()
	{
		// Writes the name, persists the profile, then announces the change along with the app's
		// unique id.
		ZGDfiProfileManager.sharedInstance.curProfile.name = playerName;
		ZGDfiProfileManager.sharedInstance.Save();
		ZGDfiEventDispatcher.sharedInstance.eventProfilePlayerNameChanged(playerName, ZGDfiAppVariablesManager.sharedInstance.appUniqueId);
	}

	private IEnumerator	CoSynchronizeName (object param)
	{
		bool	isSaveSuccess = false;

		// A registered client is awaited before anything else; if that fails, no busy indicator is
		// shown and the error alert follows.
		ZJobEnsureRegisteredClient	jobEnsureClient = new ZJobEnsureRegisteredClient();
		jobEnsureClient.Begin();
		
		while (!jobEnsureClient.isFetched)
		{
			yield return null;
		}

		if (jobEnsureClient.isSuccessful)
		{
			global::PlayerIOClient.Client	client = jobEnsureClient.ans.registeredClient;
			string							plaeyrId = ZGDfiLoginManager.sharedInstance.playerId;

			// The busy indicator stays up across the info fetch and update and is released once,
			// whatever their outcome.
			ZActivityUtility.RetainActivity(this, TalmeTro.ZLocUtility.String("activity_view_message_updating_player_name"));

			TalmeTro.PlayerIo.ZJobPlayerInfoRequest	jobRequest = new TalmeTro.PlayerIo.ZJobPlayerInfoRequest(client, plaeyrId);
			jobRequest.Begin();
			
			while (!jobRequest.isFetched)
			{
				yield return null;
			}

			if (jobRequest.isSuccessful)
			{
				var	info = jobRequest.ans.info;
				// The update needs the existing info record, so a reply without this player's id
				// counts as a failure.
				if (info.ContainsKey(plaeyrId))
				{
					global::TalmeTro.PlayerIo.ZPlayerInfo	playerInfo = info[plaeyrId];
					playerInfo.name	= playerName;

					TalmeTro.PlayerIo.ZJobPlayerInfoUpdate	quUpdate = new TalmeTro.PlayerIo.ZJobPlayerInfoUpdate(client, plaeyrId, playerInfo);
					quUpdate.Begin();
					
					while (!quUpdate.isFetched)
					{
						yield return null;
					}

					if (quUpdate.isSuccessful)
					{
						// The local profile changes only after the server accepted the update,
						// keeping both in step.
						SaveNameToProfile();
						isSaveSuccess = true;
					}
				}
			}

			ZActivityUtility.ReleaseActivity(this);
		}

		// Covers every failure path: client registration, info fetch, missing record or rejected
		// update.
		if (!isSaveSuccess)
		{
			ZGDfiJobShowAlert	jobAlertUpdateName = new ZGDfiJobShowAlert(/* title = */ TalmeTro.ZLocUtility.String("alert_view_title_error"),
			                                                               /* message = */ TalmeTro.ZLocUtility.String("alert_view_message_cant_update_player_name"),
			                                                               /* buttonsCount = */ 1,
			                                                               /* dim = */ true,
			                                                               /* buttonTitles = */ new ZGDfiLocalizedString[] { TalmeTro.ZLocUtility.String("alert_view_btn_ok") });
			jobAlertUpdateName.Begin();
			
			// The coroutine ends only after the alert job reports fetched.
			while (!jobAlertUpdateName.isFetched)
			{
				yield return null;
			}
		}
	}
}
