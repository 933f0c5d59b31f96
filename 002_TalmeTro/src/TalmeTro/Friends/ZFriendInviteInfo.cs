/*
 * Holds one friend invite: sender, receiver, time and status. It can be built from typed values or
 * from the strings stored in the database. The string constructor parses those strings and then
 * hands them to the typed Init. sTime formats the time back with the same ZConst.timeFormat, so a
 * stored time survives the round trip.
 */
using UnityEngine;
using JalriNor.Skeleton;
using System;

namespace TalmeTro.Friends
{
	public class ZFriendInviteInfo
	{	public DateTime time;
		public Status status;
		public string sender;
		public string receiver;

		public ZFriendInviteInfo(string inviteSender, string inviteReceiver, string inviteTime, string inviteStatus)
		{	Init(inviteSender, inviteReceiver, inviteTime, inviteStatus); }

		public ZFriendInviteInfo(string inviteSender, string inviteReceiver, DateTime inviteTime, Status inviteStatus)
		{	Init(inviteSender, inviteReceiver, inviteTime, inviteStatus); }

		public string sTime { get { return time.ToString(ZConst.timeFormat); } }

		private void Init(string inviteSender, string inviteReceiver, string inviteTime, string inviteStatus)
		{
			// ParseExact throws FormatException when the stored text does not match
			// ZConst.timeFormat exactly.
			DateTime invitTime = DateTime.ParseExact(inviteTime, ZConst.timeFormat, null);

			// Matching is by exact, case-sensitive enum name, so text such as "Invited" or an
			// empty string ends as unknown.
			Status invitStatus = Status.unknown;
			if (inviteStatus == Status.invited.ToString())
				invitStatus = Status.invited;
			else if (inviteStatus == Status.accepted.ToString())
				invitStatus = Status.accepted;
			else if (inviteStatus == Status.rejected.ToString())
				invitStatus = Status.rejected;

			Init(inviteSender, inviteReceiver, invitTime, invitStatus);
		}

		private void Init(string inviteSender, string inviteReceiver, DateTime inviteTime, Status inviteStatus)
		{	sender = inviteSender;
			receiver = inviteReceiver;
			status = inviteStatus;
			time = inviteTime;
		}

		public enum Status { invited, accepted, rejected, unknown }

	}
}
