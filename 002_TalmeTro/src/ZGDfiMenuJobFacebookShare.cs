/*
 * Posts a share message to Facebook as a job. On begin it shows a cancellable activity view, picks
 * one of ten localization keys at random, and posts that key's localized text with the app URL. It
 * then polls each frame until the post finishes or the user cancels. The outcome is reduced to one
 * Facebook answer code wrapped in Ans, which counts as successful only when that code is Ok.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FF.Utility;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using TalmeTro;
using TalmeTro.Facebook;

/// <summary>
/// Script class for handling the Facebook share
/// </summary>
internal class ZGDfiMenuJobFacebookShare : ZJob<ZGDfiMenuJobFacebookShare.Ans>
{
    #region Interface class Ans
    public class Ans : ZAns
    {
        #region Properties
        public ZFacebookAnsCode code
        {
            get { return _code; }
        }

        /// <summary>
        /// Cancelled and Error both count as unsuccessful here, because success is tied to Ok
        /// alone.
        /// </summary>
        public override bool isSuccessful
        {
            get { return (_code == ZFacebookAnsCode.Ok); }
        }
        #endregion

        #region Construction, destruction
        public Ans(ZFacebookAnsCode code)
        {
            _code = code;
        }
        #endregion

        #region Members variables
        private readonly ZFacebookAnsCode _code;
        #endregion
    }
    #endregion

    #region Constructor, destructor

    /// <summary>
    /// Fills the pool of localization keys that GetRandomMessage draws from. A key is resolved to
    /// text only when the post starts.
    /// </summary>
    public ZGDfiMenuJobFacebookShare()
    {
        _messageList.Add("facebook_message_share_0");
        _messageList.Add("facebook_message_share_1");
        _messageList.Add("facebook_message_share_2");
        _messageList.Add("facebook_message_share_3");
        _messageList.Add("facebook_message_share_4");
        _messageList.Add("facebook_message_share_5");
        _messageList.Add("facebook_message_share_6");
        _messageList.Add("facebook_message_share_7");
        _messageList.Add("facebook_message_share_8");
        _messageList.Add("facebook_message_share_9");
    }

    #endregion

    #region Methods
    protected override void DoBegin()
    {
        // The work runs as a coroutine on the shared schedule manager, so DoBegin returns at once
        // and the answer comes later through Fetch.
        ZScheduleManager.sharedInstance.StartCoroutine(CoDoBegin());
    }

    IEnumerator CoDoBegin()
    {
        ZFacebookAnsCode ansCode = ZFacebookAnsCode.Error;

        // The cancel callback sets this flag and the polling loop reads it, so a tap on Cancel
        // ends the wait on the next frame.
        bool isCancelPressed = false;
        System.Action<ZGDfiActivityView> funcOnCancelPressed = delegate(ZGDfiActivityView activityView)
        {
            isCancelPressed = true;
        };
        ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_dots"), funcOnCancelPressed, ZLocUtility.String("menu_btn_cancel"));

        string message = GetRandomMessage();
        ZFacebookJobPostMessage quPostMessage = new ZFacebookJobPostMessage(ZLocUtility.String(message).text, ZGDfiMenuUtility.GetAppUrl());
        quPostMessage.Begin();
        while (!quPostMessage.isFetched && !isCancelPressed)
        {
            yield return null;
        }
        ZActivityUtility.ReleaseActivity(this);

        // If Cancel was pressed in the same frame the post finished, the post's own code is kept
        // instead of reporting Cancelled.
        if (isCancelPressed)
        {
            if (!quPostMessage.isFetched)
            {
                ZIJob restoringQu = null;
                // The unfinished post is force-fetched as Cancelled so it is no longer pending.
                // The restoring job handed back is not used here.
                quPostMessage.ForceFetch(ZFacebookAnsCode.Cancelled, ref restoringQu);
                ansCode = ZFacebookAnsCode.Cancelled;
            }
            else
            {
                ansCode = quPostMessage.ansCode;
            }
        }
        else
        {
            ansCode = quPostMessage.ansCode;
        }

        Fetch(new Ans(ansCode));
    }

    private string GetRandomMessage()
    {
        // Unity's integer Random.Range excludes its upper bound, so with ten keys the index runs
        // from 0 to 9.
        int index = Random.Range(0, _messageList.Count);
        return _messageList[index];
    }

    #endregion

    #region Members variables
    private readonly List<string> _messageList = new List<string>();
    #endregion
}
