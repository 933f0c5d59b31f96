namespace JalriNor {
	public static class ZGLogger {
		/// <summary>
		/// Traces a message prefixed with the sender's type name.
		/// </summary>
		public static void TraceVa( this object sender, string format, params object[] args ) {
			string message = args.Length > 0 ? string.Format( format, args ) : format;
			ZDebug.Trace( "{0}: {1}", sender.GetType().Name, message );
		}
	}
}
