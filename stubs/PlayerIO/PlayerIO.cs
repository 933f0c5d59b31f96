// Stand-in for the PlayerIO client (not PlayerIO): sign-in (guest connect, QuickConnect simple users) against
// in-memory accounts of this process. Written from the game's callers; every answer arrives on a later frame
// through the MonoBehaviour given to PlayerIO.UnityInit.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PlayerIOClient {
	public delegate void Callback();
	public delegate void Callback<in T>( T value );

	public enum ErrorCode {
		GeneralError, InternalError, AccessDenied, ExternalError, UnknownConnection, InvalidAuth,
		UnknownUser, InvalidPassword, InvalidRegistrationData, InvalidGameCode,
	}

	public class PlayerIOError : Exception {
		public ErrorCode ErrorCode { get; private set; }

		public PlayerIOError( ErrorCode errorCode, string message ) : base( message ) {
			ErrorCode = errorCode;
		}

		public override string ToString() {
			return ErrorCode + ": " + Message;
		}
	}

	// A field is null when that field was accepted.
	public class PlayerIORegistrationError : PlayerIOError {
		public string UsernameError { get; private set; }
		public string PasswordError { get; private set; }
		public string EmailError { get; private set; }

		public PlayerIORegistrationError( ErrorCode errorCode, string message, string usernameError, string passwordError, string emailError )
			: base( errorCode, message ) {
			UsernameError = usernameError;
			PasswordError = passwordError;
			EmailError = emailError;
		}
	}

	// A message for the multiplayer rooms; the game only creates one and drops it.
	public class Message {
		public string Type { get; private set; }

		public static Message Create( string type, params object[] values ) {
			return new Message { Type = type };
		}
	}

	public class Client {
		public string ConnectUserId { get; private set; }
		public string GameId { get; private set; }
		public BigDB BigDB { get; private set; }

		internal Client( string gameId, string connectUserId ) {
			GameId = gameId;
			ConnectUserId = connectUserId;
			BigDB = new BigDB( this );
		}
	}

	public static class PlayerIO {
		internal class Account {
			public string username, password, email;
		}

		// username -> account, shared by the whole process.
		internal static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		static readonly List<Action> _queue = new List<Action>();
		static int _generation;

		public static readonly QuickConnect QuickConnect = new QuickConnect();

		// The answers are run by a coroutine on this MonoBehaviour; it lives as long as the behaviour does.
		public static void UnityInit( MonoBehaviour behaviour ) {
			_generation++;
			if ( behaviour != null ) {
				behaviour.StartCoroutine( Pump( _generation ) );
			}
		}

		// Connects to a connection of the game. The stand-in's connections accept any auth.
		public static void Connect( string gameId, string connectionId, string userId, string auth, string partnerId,
		                            Callback<Client> successCallback, Callback<PlayerIOError> errorCallback ) {
			Later( delegate {
				if ( string.IsNullOrEmpty( gameId ) ) {
					Fail( errorCallback, ErrorCode.InvalidGameCode, "Unknown game id" );
				} else if ( string.IsNullOrEmpty( connectionId ) ) {
					Fail( errorCallback, ErrorCode.UnknownConnection, "Unknown connection" );
				} else if ( string.IsNullOrEmpty( userId ) ) {
					Fail( errorCallback, ErrorCode.InvalidAuth, "No user id" );
				} else if ( successCallback != null ) {
					successCallback( new Client( gameId, userId ) );
				}
			} );
		}

		// For tests: forgets every account, every BigDB object and every answer not yet delivered.
		public static void hostReset() {
			lock ( _queue ) {
				_queue.Clear();
			}
			accounts.Clear();
			BigDB.ResetStore();
			_generation++;
		}

		// Runs the action on a later frame.
		internal static void Later( Action action ) {
			lock ( _queue ) {
				_queue.Add( action );
			}
		}

		internal static void Fail( Callback<PlayerIOError> errorCallback, ErrorCode code, string message ) {
			if ( errorCallback != null ) {
				errorCallback( new PlayerIOError( code, message ) );
			}
		}

		// Each step runs what was queued before the previous step, so nothing is answered in the frame it was asked in.
		static IEnumerator Pump( int generation ) {
			List<Action> ready = new List<Action>();
			while ( generation == _generation ) {
				yield return null;
				if ( generation != _generation ) {
					yield break;
				}
				foreach ( Action action in ready ) {
					action();
				}
				lock ( _queue ) {
					ready = new List<Action>( _queue );
					_queue.Clear();
				}
			}
		}
	}

	// Simple users: a username, a password and an e-mail address.
	public class QuickConnect {
		internal QuickConnect() {
		}

		public void SimpleRegister( string gameId, string username, string password, string email, string captchaKey,
		                            string captchaValue, Dictionary<string, string> extraData, string partnerId,
		                            Callback<Client> successCallback, Callback<PlayerIORegistrationError> errorCallback ) {
			PlayerIO.Later( delegate {
				string usernameError = null, passwordError = null, emailError = null;
				if ( string.IsNullOrEmpty( username ) ) {
					usernameError = "The username is required";
				} else if ( username.Length > 100 ) {
					usernameError = "The username was too long";
				} else if ( PlayerIO.accounts.ContainsKey( username ) ) {
					usernameError = "The username is already registered";
				}
				if ( string.IsNullOrEmpty( email ) || !LooksLikeEmail( email ) ) {
					emailError = "Invalid email address";
				} else if ( FindByEmail( email ) != null ) {
					emailError = "The email address is already registered";
				}
				if ( password == null || password.Length < 4 ) {
					passwordError = "The password must be at least 4 characters long";
				}
				if ( string.IsNullOrEmpty( gameId ) ) {
					if ( errorCallback != null ) {
						errorCallback( new PlayerIORegistrationError( ErrorCode.InvalidGameCode, "Unknown game id", null, null, null ) );
					}
				} else if ( usernameError != null || passwordError != null || emailError != null ) {
					if ( errorCallback != null ) {
						errorCallback( new PlayerIORegistrationError( ErrorCode.InvalidRegistrationData,
							usernameError ?? emailError ?? passwordError, usernameError, passwordError, emailError ) );
					}
				} else {
					PlayerIO.accounts[username] = new PlayerIO.Account { username = username, password = password, email = email };
					if ( successCallback != null ) {
						successCallback( new Client( gameId, "simple" + username ) );
					}
				}
			} );
		}

		// Signs in by username or by e-mail address.
		public void SimpleConnect( string gameId, string usernameOrEmail, string password,
		                           Callback<Client> successCallback, Callback<PlayerIOError> errorCallback ) {
			PlayerIO.Later( delegate {
				PlayerIO.Account account = null;
				if ( usernameOrEmail != null && !PlayerIO.accounts.TryGetValue( usernameOrEmail, out account ) ) {
					account = FindByEmail( usernameOrEmail );
				}
				if ( string.IsNullOrEmpty( gameId ) ) {
					PlayerIO.Fail( errorCallback, ErrorCode.InvalidGameCode, "Unknown game id" );
				} else if ( account == null ) {
					PlayerIO.Fail( errorCallback, ErrorCode.UnknownUser, "Unknown user" );
				} else if ( account.password != password ) {
					PlayerIO.Fail( errorCallback, ErrorCode.InvalidPassword, "Invalid password" );
				} else if ( successCallback != null ) {
					successCallback( new Client( gameId, "simple" + account.username ) );
				}
			} );
		}

		static PlayerIO.Account FindByEmail( string email ) {
			foreach ( PlayerIO.Account account in PlayerIO.accounts.Values ) {
				if ( string.Equals( account.email, email, StringComparison.OrdinalIgnoreCase ) ) {
					return account;
				}
			}
			return null;
		}

		static bool LooksLikeEmail( string email ) {
			int at = email.IndexOf( '@' );
			return at > 0 && at == email.LastIndexOf( '@' ) && email.IndexOf( '.', at ) > at + 1 && !email.EndsWith( "." )
			       && email.IndexOf( ' ' ) < 0;
		}
	}
}
