/*
 * Job that shows the sign-up popup and finishes with the clicked button index plus the email and
 * password read from that popup. Force-fetching the job closes and destroys the popup instead.
 */
using UnityEngine;
using TalmeTro;
using JalriNor;

class ZGDfiQuShowAlertLoginCreate : ZJobSimple<ZGDfiQuShowAlertLoginCreate.Ans>
{
	public class Ans : ZAnsSimple
	{
		private readonly int _btnIndex;
		private readonly string _email;
		private readonly string _password;

		/// <summary>
		/// Used for force-fetched answers: index -1 with empty email and password, so neither is
		/// null on that path.
		/// </summary>
		public Ans( bool isSuccessful, int btnIndex ) : base( isSuccessful )
		{
			_btnIndex = btnIndex;
			_email = string.Empty;
			_password = string.Empty;
		}

		public Ans( bool isSuccessful, int btnIndex, string email, string password ) : base( isSuccessful )
		{
			_btnIndex = btnIndex;
			_email = email;
			_password = password;
		}

		public int btnIndex
		{
			get
			{
				return _btnIndex;
			}
		}
		
		public string email
		{
			get
			{
				return _email;
			}
		}
		
		public string password
		{
			get
			{
				return _password;
			}
		}
	}

	public ZGDfiQuShowAlertLoginCreate( bool showBack )
	{
		_showBack = showBack;
	}

	protected override void DoBegin()
	{
		// The back option follows the showBack value given to the constructor.
		_alertView = ZGDfiAlertView.CreateAndShowLoginPopupUserCreate( OnAlertViewButtonClick, _showBack );
	}
	
	protected override void DoForceFetch( Ans ans, ref ZIJob restoringJob )
	{
		_alertView.HideAndDestroy();
		_alertView = null;
	}

	protected override Ans CreateForceFetchAns( bool ansCode )
	{
		return new Ans( ansCode, -1 );
	}

	public ZGDfiAlertView alertView
	{
		get
		{
			return _alertView;
		}
	}

	/// <summary>
	/// Reads the popup as ZGDfiAlertViewLoginCreate, so email is the formatted value held by that
	/// view.
	/// </summary>
	private void OnAlertViewButtonClick( ZGDfiAlertView alert, int btnIndex )
	{
		ZGDfiAlertViewLoginCreate alertCreate = alert as ZGDfiAlertViewLoginCreate;

		Fetch( new Ans( true, btnIndex, alertCreate.email, alertCreate.password ) );
	}

	private readonly bool _showBack;
	private ZGDfiAlertView _alertView;
}
