using System;
using System.Collections.Generic;
using System.Linq;
using NorroRel;

namespace TalmeTro
{
	/// <summary>
	/// One activity overlay shared by all who wait: each owner retains an entry and releases it when
	/// done. The newest entry is shown while any entry is held, unless an alert has stashed the
	/// overlay.
	/// </summary>
	internal static class ZActivityUtility
	{
		public class Entry
		{
			public object owner;
			public ZGDfiLocalizedString message;
			public Action<ZGDfiActivityView> funcOnCancel;
			public ZGDfiLocalizedString cancelTitle;
		}

		static readonly List<Entry> _entries = new List<Entry>();
		static int _stashCount;
		static Entry _entryShown;
		static ZGDfiActivityView _activityView;

		/// <summary>
		/// The returned resource releases this entry only when freed.
		/// </summary>
		public static ZResource RetainActivity(object owner, ZGDfiLocalizedString message, Action<ZGDfiActivityView> funcOnCancel = null, ZGDfiLocalizedString cancelTitle = null)
		{
			var entry = new Entry { owner = owner, message = message, funcOnCancel = funcOnCancel, cancelTitle = cancelTitle };
			_entries.Add(entry);
			UpdateView();
			return new ZResourceActivity(entry);
		}

		/// <summary>
		/// Releases every entry of the owner.
		/// </summary>
		public static void ReleaseActivity(object owner)
		{
			_entries.RemoveAll(x => x.owner == owner);
			UpdateView();
		}

		public static void TryReleaseActivityForEntry(Entry entry)
		{
			_entries.Remove(entry);
			UpdateView();
		}

		/// <summary>
		/// Hides the overlay (an alert goes on top) until the matching UnstashActivity.
		/// </summary>
		public static void StashActivity()
		{
			_stashCount++;
			UpdateView();
		}

		public static void UnstashActivity()
		{
			_stashCount--;
			UpdateView();
		}

		static void UpdateView()
		{
			var entry = (0 == _stashCount) ? _entries.LastOrDefault() : null;
			if (entry == _entryShown)
			{
				return;
			}
			if (null != _activityView)
			{
				_activityView.HideAndDestroy();
			}
			_activityView = (null != entry) ? ZGDfiActivityView.CreateAndShow(entry.message, true, entry.funcOnCancel, entry.cancelTitle) : null;
			_entryShown = entry;
		}
	}
}
